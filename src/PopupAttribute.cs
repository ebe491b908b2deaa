// Marks a string field that the editor edits as a choice between the given values; keeps the values.
using System;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class PopupAttribute : Attribute
{
	public object[] list { get; private set; }

	public PopupAttribute(params object[] list)
	{
		this.list = list;
	}
}
