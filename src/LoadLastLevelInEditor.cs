using UnityEngine;

[ExecuteInEditMode]
public class LoadLastLevelInEditor : MonoBehaviour 
{
	public static void SaveLastLevel( string levelName )
	{
#if UNITY_EDITOR
		if (UnityEditor.EditorApplication.isPlaying == false) {
			PlayerPrefs.SetString( "LastLevelInEditor", levelName );
			PlayerPrefs.Save();
		}
#endif
	}

	public static string GetLastLevel()
	{
		return PlayerPrefs.GetString( "LastLevelInEditor", string.Empty );
	}
}
