/*
 * Shows one of three rank decorations around a reel symbol. Awake centres the three rank
 * transforms on the frame, and SetFrame, which ReelSymbol calls with a rank of 1 to 3, enables the
 * matching one, disables the other two and turns off the glow object.
 */
using UnityEngine;

public class ReelSymbolFrame : MonoBehaviour
{
	public UISprite frame;
	public MeshRenderer glowEffect;
	public ParticleSystem particles;

	private int currentRank;
	public Transform rank1, rank2, rank3;

	public void Awake()
	{
		rank1.transform.localPosition = Vector3.zero;
		rank2.transform.localPosition = Vector3.zero;
		rank3.transform.localPosition = Vector3.zero;
	}

	public void SetFrame(int rank)
	{
		// In these three named levels every rank object and the glow are turned off, whatever the
		// rank.
		if (LevelManager.currentLevelName == "Elves" || LevelManager.currentLevelName == "SirenSong" || LevelManager.currentLevelName == "Beethoven")
		{
			NGUITools.SetActive(rank1.gameObject, false);
			NGUITools.SetActive(rank2.gameObject, false);
			NGUITools.SetActive(rank3.gameObject, false);
			NGUITools.SetActive(glowEffect.gameObject, false);
		}
		else
		{
			// The switch is skipped when rank equals currentRank.
			if (rank != currentRank)
			{
				switch (rank)
				{
				case 1:
					NGUITools.SetActive(rank1.gameObject, true);
					NGUITools.SetActive(rank2.gameObject, false);
					NGUITools.SetActive(rank3.gameObject, false);
					NGUITools.SetActive(glowEffect.gameObject, false);
					break;
				case 2:
					NGUITools.SetActive(rank1.gameObject, false);
					NGUITools.SetActive(rank2.gameObject, true);
					NGUITools.SetActive(rank3.gameObject, false);
					NGUITools.SetActive(glowEffect.gameObject, false);
					break;
				case 3:
					NGUITools.SetActive(rank1.gameObject, false);
					NGUITools.SetActive(rank2.gameObject, false);
					NGUITools.SetActive(rank3.gameObject, true);
					NGUITools.SetActive(glowEffect.gameObject, false);
					break;
				// An unsupported rank only logs a warning and leaves the current objects as they
				// are.
				default:
					Debug.LogWarning("Frame rank " + rank + " not supported");
					break;
				}
			}
		}
	}
}
