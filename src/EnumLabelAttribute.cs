// Gives an enum member or an enum field the label the inspector shows for it.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class EnumLabelAttribute : PropertyAttribute
{
	public readonly string label;

	public EnumLabelAttribute(string label)
	{
		this.label = label;
	}
}
