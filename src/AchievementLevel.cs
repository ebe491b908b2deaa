/*
 * Holds one achievement level: its name, its completed flag and its tasks. The constructor builds
 * it from a MiniJSON string whose "tasks" entry is a list of JSON strings, and each string is
 * parsed into an AchievementTask. ToString writes the level back through MiniJSON. Helpers count
 * completed tasks and find a task's slot by its type.
 */
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class AchievementLevel {

	public bool completed;
	public AchievementTask[] tasks;
	
	
	[UnityEngine.SerializeField]
	private string name = string.Empty;
	
	private bool isNew;
	
	public string Name
	{
		get
		{
			// The stored name keeps its case; callers always get it in upper case.
			return name.ToUpper();
		}
	}
	
	public bool IsNew
	{
		get
		{
			return isNew;
		}
	}
	
	public AchievementLevel(string serialized, bool isNew = false)
	{
		// The "name", "completed" and "tasks" keys are read without checks, so a missing key
		// throws; each element of "tasks" is expected to be a JSON string.
		var dict = MiniJSON.Json.Deserialize(serialized) as Dictionary<string, object>;
		
		name = dict["name"].ToString();
		completed = bool.Parse(dict["completed"].ToString());
		
		tasks = new AchievementTask[(dict["tasks"] as IList).Count];
		
		for(int i = 0; i < tasks.Length; ++i)
		{
			tasks[i] = new AchievementTask(MiniJSON.Json.Deserialize((dict["tasks"] as IList)[i] as string) as Dictionary<string, object>);
		}
		
		this.isNew = isNew;
	}
	
	/// <summary>
	/// Matches on TaskType alone and returns the first hit; with no match it returns 0, the same
	/// value as a match in the first slot.
	/// </summary>
	public int IndexOfTask(AchievementTask task)
	{
		for(int i = 0; i < tasks.Length; i++)
		{
			if (task.TaskType == tasks[i].TaskType) 
				return i;
		}
		return 0;
	}

	public int CompletedTasks()
	{
		int res = 0;
		for (int i = 0; i < tasks.Length; i ++) 
		{
			if(tasks[i].completed)
				res ++;
		}
		return res;
	}
	
	public override string ToString()
	{
		var dict = new Dictionary<string, object>();
		dict.Add("name",name);
		dict.Add("completed",completed);
		dict.Add ("tasks",tasks);
		
		return MiniJSON.Json.Serialize(dict);
	}
}
