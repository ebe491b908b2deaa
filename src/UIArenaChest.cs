/*
 * One selectable chest in the battle arena. SetButton assigns the chest's kind and index and hides
 * its picked effect. ButtonClick then shows the effect and sends the index to the arena's reveal
 * method for that kind.
 */
using UnityEngine;

public class UIArenaChest : MonoBehaviour {

	public enum ArenaChestType {
		NONE,
		PRIZE,
		ODDS,
		SPIN
	};

	public UILabel numberLabel;
	public UISprite chestSprite;
	public Collider buttonCollider;

	private int index;
	/// <summary>
	/// This defaults to NONE, the enum's first value, until SetButton is called. A click before
	/// that only logs an error.
	/// </summary>
	private ArenaChestType chestType;
	public GameObject pickedEffect;

	/// <summary>
	/// Sets the button.
	/// Sets the button type and the "chest" number.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="chestIndex">Chest index.</param>
	public void SetButton(ArenaChestType type, int chestIndex) {
		chestType = type;
		index = chestIndex;
		pickedEffect.SetActive(false);
	}

	void ButtonClick() {
		//turn on the picked effect for this button
		pickedEffect.SetActive(true);

		// The picked effect is already shown before this point, even for the NONE case.
		switch(chestType) {
		case ArenaChestType.NONE:
			Debug.LogError("Arena Chest button has an enum type of NONE");
			break;
		case ArenaChestType.ODDS:
			UIBattleArena.Instance.RevealOddsChest(index);
			break;
		case ArenaChestType.PRIZE:
			UIBattleArena.Instance.RevealPrizeChest(index);
			break;
		case ArenaChestType.SPIN:
			UIBattleArena.Instance.RevealSpinChests(index);
			break;
		}
	}
}
