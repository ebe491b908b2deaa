/*
 * Draws a level index as a playing card: a rank label over a suit sprite, with 13 ranks and 4
 * suits giving 52 distinct levels. The suit changes with every level and the rank every four
 * levels. Red suits get a red outline and black suits a black one.
 */
using UnityEngine;

public class AchievementLevelIcon : MonoBehaviour {
	
	[SerializeField] private UILabel SuitRankLabel;
	[SerializeField] private UISprite SuitType;
	private int currentLevel;
	
	private static string[] rankNumPrint = new string[]{"2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A"};
	private static string[] suitIconSpriteName = new string[]{"Diamond", "Club", "Heart", "Spade"};
	private static Color[] outlineColors = new Color[]{ Color.red, Color.black };
	
	void OnEnable ()
	{
		// Redraws with the stored level; before any SetLevel call that is level 0, which shows a
		// "2" of Diamond.
		UpdateLevelIcon ();
	}
	
	public void SetLevel(int level)
	{
		// Caps the level at 13 * 4 - 1 = 51; for example level 60 shows as level 51, an Ace of
		// Spade.
		currentLevel = System.Math.Min(level, rankNumPrint.Length * suitIconSpriteName.Length - 1);
		UpdateLevelIcon ();
	}
	
	private void UpdateLevelIcon ()
	{
		// Worked example: level 9 gives suit 9 % 4 = 1 (Club) and rank index 9 / 4 = 2 ("4").
		string suitIconName = suitIconSpriteName [currentLevel % suitIconSpriteName.Length];
		string num = rankNumPrint [currentLevel / suitIconSpriteName.Length];
		SuitType.spriteName = "abl-" + suitIconName;
		SuitRankLabel.effectStyle = UILabel.Effect.Outline;
		SuitRankLabel.text =  num;
		// Remainders 0 and 2 are Diamond and Heart, which get the red outline; Club and Spade get
		// black.
		SuitRankLabel.effectColor = currentLevel % suitIconSpriteName.Length == 0 || currentLevel % suitIconSpriteName.Length == 2 ? outlineColors [0] : outlineColors [1];
	}
}
