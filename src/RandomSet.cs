// A weighted bag of ints: add values with weights, roll one out. Unless replacement is on, a rolled
// value leaves the bag until reset(). singleInRange gives a uniform int between two bounds, both included.
using System;
using System.Collections.Generic;

public class RandomSet
{
	private static readonly Random rng = new Random();

	private class Entry
	{
		public int value;
		public int weight;
		public bool used;
	}

	private readonly List<Entry> entries = new List<Entry>();

	// When true a rolled value stays in the set.
	public bool replacement = false;

	public static int singleInRange(int min, int max)
	{
		if (max < min)
		{
			int t = min; min = max; max = t;
		}
		lock (rng)
		{
			return (int)(min + (long)(rng.NextDouble() * ((long)max - min + 1)));
		}
	}

	public void add(int value, int weight)
	{
		entries.Add(new Entry { value = value, weight = Math.Max(0, weight) });
	}

	public void addIntRange(int min, int max)
	{
		for (int i = min; i <= max; i++)
		{
			add(i, 1);
		}
	}

	// Empties the set.
	public void clear()
	{
		entries.Clear();
	}

	// Takes a value out of the set until reset().
	public void use(int value)
	{
		foreach (Entry e in entries)
		{
			if (e.value == value)
			{
				e.used = true;
			}
		}
	}

	// Puts back every value that was rolled or used.
	public void reset()
	{
		foreach (Entry e in entries)
		{
			e.used = false;
		}
	}

	public int count()
	{
		int n = 0;
		foreach (Entry e in entries)
		{
			if (!e.used)
			{
				n++;
			}
		}
		return n;
	}

	// Draws a value by weight; keep leaves it in the set even when replacement is off. -1 when empty.
	public int roll(bool keep = false)
	{
		long total = 0;
		Entry last = null;
		foreach (Entry e in entries)
		{
			if (!e.used)
			{
				total += e.weight;
				last = e;
			}
		}
		if (last == null)
		{
			return -1;
		}

		Entry picked = null;
		if (total > 0)
		{
			long r;
			lock (rng)
			{
				r = (long)(rng.NextDouble() * total);
			}
			foreach (Entry e in entries)
			{
				if (e.used || e.weight == 0)
				{
					continue;
				}
				if (r < e.weight)
				{
					picked = e;
					break;
				}
				r -= e.weight;
			}
		}
		if (picked == null)
		{
			picked = last;
		}
		if (!replacement && !keep)
		{
			picked.used = true;
		}
		return picked.value;
	}
}
