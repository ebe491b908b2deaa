using UnityEngine;

/// <summary>
/// Attach this script to games objects that you need to easily disable with the Root Export system.
/// </summary>
public class DeleteOnExport : MonoBehaviour
{
	// use a space to separate out informational data for visual clarity
	[Space(20)]
	[Header("Warning: This node & children will be deleted when exporting through the Root Export system")]
	public bool deleteOnExport = true;
}
