/*
 * Runs queued GameTasks one at a time, in the order they were queued, on Unity's main loop.
 * Execute wraps a delegate in a GameTask and enqueues it; each Update starts at most one task, and
 * only when the previous task has reached Finished. A started task is invoked by a coroutine one
 * frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// A singleton that can execute methods as coroutines. Methods with unsupported params won't cause error if executed this way.
/// </summary>
public class GameThreadingHandler : MonoSingletonSelfGenerating<GameThreadingHandler>
{
	Queue<GameTask> pendingTasks;
	GameTask currentTask;
	bool debug = true;
	string TAG;
	bool queuing;

	public GameTask Task
	{
		get { return currentTask; }
	}
	public bool Debugging
	{
		set { debug = value; }
	}

	public void Execute(Action<object[]> function, params object[] parameters)
	{
		Execute(function, null, null, parameters);
	}

	public void Execute(Action<object[]> function, Action successEvent, Action<Exception> failedEvent, params object[] parameters)
	{
		// Calls made before Awake creates the queue are dropped silently.
		if (function == null|| pendingTasks == null)
			return;

		queuing = true;
		GameTask task = GameTask.getInstance(function, successEvent, failedEvent, parameters);
		if (debug)
		{
			UnityEngine.Debug.Log(TAG + " Adding function " + task.ToString() + " to queue for execution");
			task.Debugging = true;
		}
		pendingTasks.Enqueue(task);
		queuing = false;
	}

	void Awake()
	{
		pendingTasks = new Queue<GameTask>();
		debug = true;
		TAG = "GB: [GameThreadingHandler]";
		if (debug) { UnityEngine.Debug.Log(TAG+" Awake");}
	}

	void Update()
	{
		if (ReadyToRun())
			Run(pendingTasks.Dequeue());
	}

	IEnumerator Coroutine()
	{
		yield return null;
		currentTask.Invoke();
		if (debug) { UnityEngine.Debug.Log(TAG+" Finished running coroutine for task " + currentTask.ToString());}
	}

	void Run(GameTask task)
	{
		if (debug) { UnityEngine.Debug.Log(TAG+" Running coroutine for task " + task.ToString());}
		// currentTask is set now but stays Idle until the coroutine invokes it next frame, so
		// ReadyToRun returns false meanwhile and no second task starts.
		currentTask = task;
		StartCoroutine(Coroutine());
	}

	bool ReadyToRun()
	{
		return !(pendingTasks == null || pendingTasks.Count == 0)
				&& (currentTask == null || currentTask.State == GameTask.StateHandler.Finished)
				&& !queuing;
	}
}
