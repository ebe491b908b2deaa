/*
 * Builds a mailto link with a subject tagged with the app name, the caller's body, and device,
 * version and support identifiers, then opens it in the device's mail app; on one device model it
 * does nothing.
 */
using System;
using UnityEngine;

public class EmailSupport
{
    public static void OpenEmail(string subjectDetail, string body)
    {
        if (SystemInfo.deviceModel == "Amazon Kindle Fire")
        {
            return;
        }

        string subject = WWW.EscapeURL("[" + App.Configuration.appConfig.Free_Android.appName + "] " + subjectDetail);
        string emailBody = WWW.EscapeURL(body);
        // These are percent-encoded line breaks that set the body apart from the device block.
        string space = "%0D%0A%0D%0A%0D%0A";

        string deviceInfo = WWW.EscapeURL("===DO NOT DELETE THIS INFORMATION===\n" +
            "Device ID: " + DeviceIdPlugin.GetDeviceId());
        string deviceInfo2 = WWW.EscapeURL(" Platform: " + SystemInfo.operatingSystem + " Model: " + SystemInfo.deviceModel);
        string deviceInfo3 = WWW.EscapeURL("\n Version:" + DeviceIdPlugin.GetClientVersion());
        string deviceInfo4 = WWW.EscapeURL("\nSupport ID: " + App.Player.support);

        // The support address is chosen from the player's total purchases, cut to an int.
        string emailURL = "mailto:" + App.Configuration.appConfig.GetSupportEmail((int)App.Player.TotalPurchase) + "?subject=" + subject + "&body=" + emailBody + space +deviceInfo +deviceInfo2 + deviceInfo3 + deviceInfo4 + space;

        // EscapeURL encodes spaces as '+', which mail apps show literally in a mailto link; real
        // plus signs are already encoded as %2B, so only spaces change.
        emailURL = emailURL.Replace("+", "%20");

        Debug.Log("emailURL: " + emailURL);

        Application.OpenURL(emailURL);
    }
}
