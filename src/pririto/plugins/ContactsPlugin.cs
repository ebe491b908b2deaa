/*
 * Wraps an Android Java contacts plugin singleton through Unity's Java interop. It gets the
 * instance, asks the plugin whether the device has contacts and caches the answer, then opens the
 * native picker to send invitations carrying reward settings and message texts, and logs an
 * "Inviter Opened" tracking event. In the editor, the contacts check returns true and invitations
 * are simulated with a random result. sendMail builds a mailto URL and passes it to the OS.
 */
using System;
using UnityEngine;

namespace pririto.plugins {
public class ContactsPlugin
{
    /// <summary>
    /// Null until Init gets the Java instance. ContactsExist and SelectContacts call Init when it
    /// is still null.
    /// </summary>
    static AndroidJavaObject plugin;
    static bool hasCheckedForContacts;
    static bool confirmContactsExist;

    public static string INVITER_OPENED_EVENT = "Inviter Opened";
    public static string INVITER_SMS_SENT_EVENT = "Inviter SMSs Sent";
    public static string INVITER_EMAIL_SENT_EVENT = "Inviter Emails Sent";
    public static string INVITER_RECEIVE_REWARD_EVENT = "Inviter Receive Reward";

    public ContactsPlugin() {
    }

    public static void Init()
    {
        AndroidJavaClass ajc = new AndroidJavaClass("com.pririto.plugins.contacts.ContactsPlugin");
        plugin = ajc.CallStatic<AndroidJavaObject>("instance");

        if (plugin == null) {
            return;
        }
        Fetch();
    }

    public static bool ContactsExist()
    {
        if (Application.isEditor) {
            return true;
        }

        if (plugin == null) {
            // didn't init for some reason
            Init();
            if (plugin == null) {
                return false;
            }
        }

        // Init already runs Fetch, so the Java lookup usually happens once, and later calls return
        // the stored flag.
        if (!hasCheckedForContacts) {
            Fetch();
        }
        return confirmContactsExist;
    }

    public static void Fetch()
    {
        DateTime start = DateTime.UtcNow;
        confirmContactsExist = plugin.Call<bool>("checkForContacts");
        hasCheckedForContacts = true;
    }

    public static void SelectContacts(bool checkAll, int rewardMultiplier, int rewardMax, string rewardType, string inviteMessage, string smsMessage, string emailSubject, string emailBody)
    {
        if (Application.isEditor) {
            // With int bounds, Random.Range excludes the maximum, so the simulated result is 0, 1
            // or 2.
            SocialReceipt.EditorInviteResult(UnityEngine.Random.Range(0,3));
            return;
        }
        if (plugin == null) {
            Init();
            if (plugin == null) {
                return;
            }
        }
        // Marks the coming app pause as caused by the SMS inviter. It is set before the picker
        // opens and sends the app to the background.
        pririto.TrackingComponent.CurrentIntent = pririto.TrackingComponent.AppPauseIntent.SmsInviter;
        DateTime start = DateTime.UtcNow;
        plugin.Call("selectContacts",checkAll, rewardMultiplier, rewardMax, rewardType, inviteMessage, smsMessage, emailSubject, emailBody);
        App.Tracker.track(INVITER_OPENED_EVENT, "Count", 1);
    }

    public static void sendMail(string emailSubject, string emailBody, string emailAddress = "")
    {
        // With the default empty address the URL starts "mailto:?subject=", which leaves the
        // recipient to the mail app.
        string mailTo = string.Format("mailto:{0}?subject={1}&body={2}", emailAddress, MailEscapeURL(emailSubject), MailEscapeURL(emailBody));
        Application.OpenURL(mailTo);
    }

    private static string MailEscapeURL(string url)
    {
        // EscapeURL turns spaces into "+", and mailto URLs do not decode "+" as a space. A literal
        // plus is already encoded as %2B, so this replacement changes only spaces, which then
        // become %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

}

}
