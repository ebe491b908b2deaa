/*
 * Wraps a delegate and its parameters with optional success and failure callbacks so it can be run
 * once and observed. Invoke runs the delegate synchronously, moves State from Idle through Running
 * to Finished, then calls failedEvent with any thrown exception or successEvent otherwise.
 * GameThreadingHandler polls State to decide when the next queued task may start.
 */
using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Provides an easy way to execute methods as a coroutine and register callbacks for when they are complete.
/// </summary>
public class GameTask
{
	private StateHandler state;
	private Action successEvent;
	private Action<Exception> failedEvent;
	private Action<object[]> task;
	private object[] parameters;
	private bool debug;
	private string TAG;

	/// <summary>
	/// Private so instances come only from getInstance; debug starts on, so every Invoke logs
	/// unless Debugging is set false.
	/// </summary>
	private GameTask(Action<object[]> task, Action successEvent, Action<Exception> failedEvent, object[] parameters)
	{
		this.task = task;
		this.successEvent = successEvent;
		this.failedEvent = failedEvent;
		this.parameters = parameters;
		state = StateHandler.Idle;
		
		debug = true;
		TAG = "GB: [GameTask]";
	}

	public StateHandler State
	{
		get { return state; }
	}

	public bool Debugging
	{
		set { debug = value; }
	}

	public static GameTask getInstance(Action<object[]> task, object[] parameters)
	{
		return getInstance(task, null, null, parameters);
	}

	public static GameTask getInstance(Action<object[]> task, Action successEvent, Action<Exception> failedEvent, object[] parameters)
	{
		return new GameTask(task, successEvent, failedEvent, parameters);
	}

	public void Invoke()
	{
		// With no task, State stays Idle and neither callback runs.
		if (task == null)
			return;
		
		if(debug) UnityEngine.Debug.Log(TAG + " Function > " + this + " : Invoking task.");
		state = StateHandler.Running;
		DateTime start = DateTime.Now;
		try
		{
			task(parameters);
		}
		catch(Exception exception)
		{
			if(debug) UnityEngine.Debug.Log(TAG + " Function > " + this + " : Invoke failed. Finished task in " + (DateTime.Now - start).TotalSeconds + " seconds.");
			UnityEngine.Debug.LogError(TAG + " Function > " + this + " : Invoke failed. " + exception.StackTrace);
			// State becomes Finished before the callback runs, so the callback already sees the
			// task as complete; the exception is not rethrown.
			state = StateHandler.Finished;
			if (failedEvent != null)
				failedEvent(exception);
			return;
		}

		if (debug) UnityEngine.Debug.Log(TAG + " Function > " + this + " : Invoke successful. Finished task in " + (DateTime.Now - start).TotalSeconds + " seconds.");
		state = StateHandler.Finished;
		if (successEvent != null)
			successEvent();
	}

	public override string ToString()
	{
		return task.Method.Name + "( " + printParams() + ");";
	}

	private string printParams()
	{
		string retVal = string.Empty;
		if (parameters == null)
			return retVal;
		
		foreach (object param in parameters)
		{
			// Only parameter type names are listed, for example "System.Int32 null ", never their
			// values.
			retVal += (param == null ? "null" : param.GetType().ToString()) + " ";
		}
		return retVal;
	}

	public enum StateHandler
	{
		Idle, Running, Finished,
	}
}
