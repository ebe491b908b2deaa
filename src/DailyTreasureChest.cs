// One daily treasure chest: shuffled around by the treasure window, opened with a chance to pay the prize it hides.
using UnityEngine;

public class DailyTreasureChest : MonoBehaviour
{
	public UISprite chestSprite;
	public string closedSpriteName = "chest_closed";
	public string openSpriteName = "chest_open";
	public UILabel valueLabel;
	public ParticleSystem coinsParticles;
	/// <summary>Moves the chest when the window shuffles the chests.</summary>
	public TweenPosition tP;

	private int prize;
	private int prizeIndex;
	private DailyTreasureWindow window;

	/// <summary>Already opened today.</summary>
	public bool isOpen { get; private set; }

	public bool isAnimating
	{
		get { return tP != null && tP.enabled; }
	}

	/// <summary>Gives the chest its prize, whether it was opened already, and its place in the day's prizes.</summary>
	public void setChest(int value, bool opened, int index, DailyTreasureWindow owner)
	{
		prize = value;
		prizeIndex = index;
		window = owner;
		isOpen = opened;
		if (valueLabel != null)
		{
			valueLabel.text = value.ToString(Game.numberFormatInt);
			NGUITools.SetActive(valueLabel.gameObject, opened);
		}
		changeTreasureChest(opened);
	}

	/// <summary>Shows the chest open or shut.</summary>
	public void changeTreasureChest(bool open)
	{
		if (chestSprite != null)
		{
			chestSprite.spriteName = open ? openSpriteName : closedSpriteName;
		}
	}

	public void startAnimating(Vector3 from, Vector3 to)
	{
		if (tP == null)
		{
			transform.localPosition = to;
			return;
		}
		tP.from = from;
		tP.to = to;
		tP.Reset();
		tP.Play(true);
	}

	public void ColliderToggle(bool enable)
	{
		Collider hit = GetComponent<Collider>();
		if (hit != null)
		{
			hit.enabled = enable;
		}
	}

	void OnClick()
	{
		if (isOpen || window == null || window.IsPlayingAnimation || DailyTreasureManager.Instance.NumChances <= 0)
		{
			return;
		}
		isOpen = true;
		DailyTreasureManager.Instance.ConsumeChest(prizeIndex);
		changeTreasureChest(true);
		if (valueLabel != null)
		{
			NGUITools.SetActive(valueLabel.gameObject, true);
		}
		if (coinsParticles != null)
		{
			coinsParticles.Play();
		}
		PlayerScore.Instance.AddCredits(prize);
	}
}
