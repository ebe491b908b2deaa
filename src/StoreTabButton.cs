/*
 * A store tab button backed by a UICheckbox whose radio group is its parent transform, so checking
 * one tab unchecks its siblings. SetSprite records the tab currency and picks the matching sprite.
 * ActivateTab checks the box and shows or hides the content set through SetTabContents.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
public class StoreTabButton : MonoBehaviour
{
	public StoreItemButton preferedPackage;

	public StoreItemButton[] storeItems;

	public Consumable tabCurrency;

	[SerializeField]
	private VariableGameBasedSprite sprite;

	private Transform tab;

	private UICheckbox checkbox;

	public void Awake()
	{
		checkbox = GetComponent<UICheckbox>();
		checkbox.radioButtonRoot = base.transform.parent;
	}

	public void SetSprite(Consumable consumable)
	{
		tabCurrency = consumable;
		// Currencies without a case below keep this credits sprite.
		VariableGameBasedSprite.VariableSpriteType makeSprite = VariableGameBasedSprite.VariableSpriteType.credits;
		switch (tabCurrency)
		{
		case Consumable.credits:
			makeSprite = VariableGameBasedSprite.VariableSpriteType.credits;
			break;
		case Consumable.keys:
			makeSprite = VariableGameBasedSprite.VariableSpriteType.keys;
			break;
		case Consumable.powerups:
			makeSprite = VariableGameBasedSprite.VariableSpriteType.powerups;
			break;
		case Consumable.eggs:
			makeSprite = VariableGameBasedSprite.VariableSpriteType.eggs;
			break;
		}
		sprite.ChangeSprite(makeSprite, 1);
	}

	public void SetTabContents(Transform tabRoot)
	{
		tab = tabRoot;
	}

	public void ActivateTab(bool state)
	{
		checkbox.isChecked = state;
		// Needs SetTabContents to have been called first, or tab is unset.
		NGUITools.SetActive(tab.gameObject, state);
	}
}
