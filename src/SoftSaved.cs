// Marks a field that Player saves softly (to PlayerPrefs) under the given key.
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class SoftSaved : Attribute
{
	public string serializedName { get; private set; }

	public SoftSaved(string serializedName)
	{
		this.serializedName = serializedName;
	}
}
