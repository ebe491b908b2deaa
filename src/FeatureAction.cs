using System;

/// <summary>
/// Annotation for FeatureDelegator will mark this method as an action scanned and added by the delegator.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class FeatureAction: Attribute
{
	public FeatureAction() : base()
	{
	}
}
