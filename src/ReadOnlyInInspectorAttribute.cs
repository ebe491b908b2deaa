// Marks a serialized field that the editor shows but does not let anyone edit; no effect at run time.
using System;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class ReadOnlyInInspectorAttribute : Attribute
{
}
