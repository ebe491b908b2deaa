// One daily goal definition and, once picked for the day, its rolled target, reward and state; saves itself as a dictionary.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class GoalInfo
{
	public string identifier;
	/// <summary>Goal slot, 1 to 9.</summary>
	public int tier;
	/// <summary>Chance of being picked among the slot's available goals.</summary>
	public int weight;
	public decimal progress;
	/// <summary>Rewards from the smallest to the largest target.</summary>
	public decimal[] rewards;
	/// <summary>Possible targets: "a,b,c" lists them, "a-b" is every whole number from a to b.</summary>
	public string values;
	/// <summary>A goal of the player's very first set.</summary>
	public bool firstGoal;
	/// <summary>On company devices a goal marked so is always picked.</summary>
	public bool forceTest;
	public GoalUIType uiType;
	public Dictionary<string, object> parameters = new Dictionary<string, object>();
	/// <summary>Conditions under which the goal is not offered.</summary>
	public string[] conditions;

	public string defaultDescription = string.Empty;
	public string description = string.Empty;
	public string buttonDescription = string.Empty;

	public bool isAvailable;
	public bool completed;
	public int challengeId;
	public decimal currentGoalValue;
	public decimal currentReward;

	public GoalInfo(string identifier, int tier, int weight, decimal progress, decimal[] rewards, string values, bool firstGoal, GoalUIType uiType, string[] parameterKeys = null, string[] conditions = null)
	{
		this.identifier = identifier;
		this.tier = tier;
		this.weight = weight;
		this.progress = progress;
		this.rewards = rewards ?? new decimal[0];
		this.values = values ?? string.Empty;
		this.firstGoal = firstGoal;
		this.uiType = uiType;
		this.conditions = conditions;
		if (parameterKeys != null)
		{
			foreach (string key in parameterKeys)
			{
				parameters[key] = null;
			}
		}
	}

	public List<string> ParameterKeys
	{
		get { return parameters.Keys.ToList(); }
	}

	public List<decimal> GetPossibleValuesFromRange()
	{
		List<decimal> result = new List<decimal>();
		foreach (string part in values.Split(','))
		{
			string item = part.Trim();
			if (item.Length == 0)
			{
				continue;
			}
			int dash = item.IndexOf('-', 1);
			if (dash > 0)
			{
				decimal low = decimal.Parse(item.Substring(0, dash), CultureInfo.InvariantCulture);
				decimal high = decimal.Parse(item.Substring(dash + 1), CultureInfo.InvariantCulture);
				for (decimal v = low; v <= high; v++)
				{
					result.Add(v);
				}
			}
			else
			{
				result.Add(decimal.Parse(item, CultureInfo.InvariantCulture));
			}
		}
		return result;
	}

	/// <summary>Starts the goal afresh: rolls its target among the possible values and takes the matching reward.</summary>
	public void setUp()
	{
		completed = false;
		progress = 0;
		challengeId = 0;
		List<decimal> possible = GetPossibleValuesFromRange();
		if (possible.Count == 0)
		{
			possible.Add(1);
		}
		int index = UnityEngine.Random.Range(0, possible.Count);
		currentGoalValue = possible[index];
		if (rewards.Length == 0)
		{
			currentReward = 0;
			return;
		}
		int rewardIndex = possible.Count <= 1 ? 0 : (int)Math.Round(index * (rewards.Length - 1) / (double)(possible.Count - 1));
		currentReward = rewards[Math.Min(rewardIndex, rewards.Length - 1)];
	}

	public Dictionary<string, object> getSerializableObject()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["goal_id"] = identifier;
		data["goal_tier"] = tier;
		data["goal_value"] = currentGoalValue.ToString(CultureInfo.InvariantCulture);
		data["goal_reward"] = currentReward.ToString(CultureInfo.InvariantCulture);
		data["goal_completed"] = completed;
		data["goal_challenge"] = challengeId;
		Dictionary<string, object> savedParameters = new Dictionary<string, object>();
		foreach (KeyValuePair<string, object> pair in parameters)
		{
			savedParameters[pair.Key] = pair.Value != null ? pair.Value.ToString() : null;
		}
		data["goal_parameters"] = savedParameters;
		return data;
	}

	public void parseSerializableObject(Dictionary<string, object> data)
	{
		if (data.ContainsKey("goal_value")) currentGoalValue = Convert.ToDecimal(data["goal_value"], CultureInfo.InvariantCulture);
		if (data.ContainsKey("goal_reward")) currentReward = Convert.ToDecimal(data["goal_reward"], CultureInfo.InvariantCulture);
		if (data.ContainsKey("goal_completed")) completed = Convert.ToBoolean(data["goal_completed"], CultureInfo.InvariantCulture);
		if (data.ContainsKey("goal_challenge")) challengeId = Convert.ToInt32(data["goal_challenge"], CultureInfo.InvariantCulture);
		Dictionary<string, object> savedParameters = data.ContainsKey("goal_parameters") ? data["goal_parameters"] as Dictionary<string, object> : null;
		if (savedParameters != null)
		{
			foreach (KeyValuePair<string, object> pair in savedParameters)
			{
				parameters[pair.Key] = pair.Value;
			}
		}
	}
}
