/*
 * Sends messages to Unity's Debug log behind one static switch set by Setup. Any exception thrown
 * while logging is caught and reported through Debug.LogException. The lower-case helpers and
 * DebugLogEnabled pass straight through to the Google Play Games plugin's logger and ignore that
 * switch.
 */
using System;
using UnityEngine;
 
public class Logger {
	
	private static bool Enabled = true;

	public static void Setup(bool val)
	{
		Enabled = val;
	}
	
    public static void Exception(Exception ex) {
		if (!Enabled) return;
		try
		{
			Debug.LogException(ex);
		}
		catch (Exception exc) 
		{
			Debug.LogException(exc);
		}
    }

	public static void Warn(object message)
	{
		if (!Enabled) return;
		try
		{
			// A null message throws on ToString; the catch turns that into a logged exception
			// instead of letting it reach the caller.
			Debug.LogWarning(message.ToString());
		}
		catch (Exception ex) 
		{
			Debug.LogException(ex);
		}
	}
	
	public static void Log(object message)
	{
		if (!Enabled) return;
		try
		{
			Debug.Log(message.ToString());
		}
		catch (Exception ex) 
		{
			Debug.LogException(ex);
		}
	}
	
	public static void w(string msg)
	{
		GooglePlayGames.OurUtils.Logger.w(msg);
	}
	
	public static void d(string msg)
	{
		GooglePlayGames.OurUtils.Logger.d(msg);
	}
	
	public static void e(string msg)
	{
		GooglePlayGames.OurUtils.Logger.e(msg);
	}
	
	public static bool DebugLogEnabled {
		
		get
		{
			return GooglePlayGames.OurUtils.Logger.DebugLogEnabled;
		}
		set
		{
			GooglePlayGames.OurUtils.Logger.DebugLogEnabled = value;
		}
	}
	
	public static string describe(byte[] b)
	{
		return GooglePlayGames.OurUtils.Logger.describe(b);
	}

}
