using UnityEngine;

/// <summary>
/// The per-game settings asset for sharing: the store link and the invitation texts.
/// </summary>
public class GameConfig : ScriptableObject
{
	public string recommenderUrl;
	public string smsViralText;
	public string emailSubjectViralText;
	public string emailBodyViralText;
	public string twitterViralText;
}
