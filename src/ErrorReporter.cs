// Keeps the last unhandled error and its stack trace for the debug panel.
using System;

public static class ErrorReporter
{
	public static string LastError { get; private set; } = string.Empty;
	public static string LastStackTrace { get; private set; } = string.Empty;

	static ErrorReporter()
	{
		AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
		{
			Exception error = e.ExceptionObject as Exception;
			Report(error != null ? error.Message : Convert.ToString(e.ExceptionObject), error != null ? error.StackTrace : string.Empty);
		};
	}

	public static void Report(string error, string stackTrace)
	{
		LastError = error ?? string.Empty;
		LastStackTrace = stackTrace ?? string.Empty;
	}
}
