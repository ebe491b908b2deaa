// The multiplier wheel offered after a big win or a tournament: the feature that wins binds its texts,
// its starting amount and what to do when the wheel spins and closes; a spin multiplies the amount
// by the wedge the wheel lands on (Economy's multiplier wheel).
using System;
using System.Collections;

public static class MultiplierWheelManager
{
	// Players below this level are not offered the wheel.
	public static int minLevelValue = 10;

	// The multiplier of the last spin.
	public static decimal LastMultiplierValue { get; private set; } = 1m;

	// Opens the wheel for the bound feature.
	public static Action ShowMultiplierWheel = OpenWheel;

	private static Func<string> featureName;
	private static Func<string> featureWin;
	private static Func<decimal> initialAmount;
	private static Action<Hashtable> onClosed;
	private static Action<Hashtable> onSpun;
	private static Func<bool> showCollection;

	public static void BindToFeature(Func<string> name, Func<string> winType, Func<decimal> amount, Action<Hashtable> closed, Action<Hashtable> spun, Func<bool> collection)
	{
		featureName = name;
		featureWin = winType;
		initialAmount = amount;
		onClosed = closed;
		onSpun = spun;
		showCollection = collection;
		LastMultiplierValue = 1m;
	}

	// Lets go of the feature, if it is the one bound.
	public static void UnbindToFeature(Func<string> name, Func<string> winType, Func<decimal> amount, Action<Hashtable> closed, Action<Hashtable> spun, Func<bool> collection)
	{
		if (featureName != null && !Equals(featureName, name))
		{
			return;
		}
		featureName = null;
		featureWin = null;
		initialAmount = null;
		onClosed = null;
		onSpun = null;
		showCollection = null;
	}

	public static bool IsBound
	{
		get { return initialAmount != null; }
	}

	public static string FeatureName
	{
		get { return featureName != null ? featureName() : string.Empty; }
	}

	public static string FeatureWin
	{
		get { return featureWin != null ? featureWin() : string.Empty; }
	}

	public static decimal InitialAmount
	{
		get { return initialAmount != null ? initialAmount() : 0m; }
	}

	// Spins the wheel: the amount times the wedge it lands on goes to the feature as "newreward".
	public static decimal Spin()
	{
		Economy.spinMultiplierWheel();
		LastMultiplierValue = Economy.multiplierWheel.Count > 0 ? Economy.multiplierWheel[Economy.multiplierWheelResultIndex] : 1m;
		decimal reward = InitialAmount * LastMultiplierValue;
		if (onSpun != null)
		{
			onSpun(new Hashtable { { "newreward", reward }, { "multiplier", LastMultiplierValue }, { "index", Economy.multiplierWheelResultIndex } });
		}
		return reward;
	}

	// The wheel closed: the feature pays out, and its collection display shows when it has one.
	public static void Close()
	{
		Action<Hashtable> closed = onClosed;
		Func<bool> collection = showCollection;
		if (closed != null)
		{
			closed(new Hashtable { { "multiplier", LastMultiplierValue } });
		}
		if (collection != null)
		{
			collection();
		}
	}

	private static void OpenWheel()
	{
		if (!IsBound)
		{
			return;
		}
		ConnectionlessPopupManager.EnableWindow<MultiplierWheelWindow>(128, true);
	}
}
