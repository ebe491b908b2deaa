/*
 * Shows the player's profile name and lets it be edited in place, with one button that toggles
 * between edit and save. changeEditButton rewrites the button's colour and label and the method
 * name its UIButtonMessage calls, so the next click runs OnEditButton or OnSaveButton. Saving
 * writes the input's label text to the player profile and to nameLabel through OnSubmit.
 */
using UnityEngine;

public class UIClubsProfile : MonoBehaviour {

	public UISprite playerAvatar;
	
	public UILabel nameLabel;
	public UILabel totalEarnedLabel;
	public UIInput editButton;

    private int playerID;
	private string edit_name_key = "edit_name";
	private string save_name_key = "save_name";
	
	void OnEnable()
	{
		this.changeEditButton(Color.white, Localization.Localize(this.edit_name_key), "OnEditButton");
		this.OpenProfile();
	}
	
	/// <summary>
	/// param is ignored in this class, but is included for interface implementation purposes.
	/// </summary>
	/// <param name='ID'>
	/// Is ignored...
	/// </param>
	public void OpenProfile(int ID = -1)
	{
		this.playerID = ID;
		this.gameObject.SetActive(true);
		this.nameLabel.text = App.Player.Properties.profile_name;
	}
	
	public void OnEditButton()
	{
		this.changeEditButton(Color.green, Localization.Localize(this.save_name_key), "OnSaveButton");
	}

    public void OnSaveButton()
    {
        this.changeEditButton(Color.white, Localization.Localize(this.edit_name_key), "OnEditButton");
        this.editButton.selected = false;
        // The saved name is whatever the input's label shows at the moment of the click; OnSubmit
        // then stores the same value and also updates nameLabel.
        App.Player.Properties.profile_name = this.editButton.label.text;
		OnSubmit(this.editButton.label.text);
    }

	private void changeEditButton(Color color, string text, string functionName)
	{
		this.editButton.gameObject.GetComponentInChildren<UISlicedSprite>().color = color;
		this.editButton.gameObject.GetComponentInChildren<UILabel>().text = text;
		// The button calls its handler by name, so this string must match a public method:
		// OnEditButton or OnSaveButton.
		this.editButton.gameObject.GetComponent<UIButtonMessage>().functionName = functionName;
	}
	
	public void OnSubmit(string newName)
	{
		App.Player.Properties.profile_name = newName;
		this.nameLabel.text = newName;
	}
	
	public void SetAvatarSprite(string mName, bool makePixelPerfect)
	{
		SetSprite(this.playerAvatar, mName, makePixelPerfect);
	}
	
	private void SetSprite(UISprite mSprite, string mName, bool makePixelPerfect)
	{
		// A name missing from the atlas leaves the sprite unchanged and also skips pixel-perfect
		// sizing.
		if (mSprite.atlas.GetSprite(mName) != null)
		{
			mSprite.name = mName;
			mSprite.spriteName = mName;
		}
		else
		{
			return;
		}
		
		if (makePixelPerfect)
		{
			mSprite.MakePixelPerfect();
		}
	}
	
	private void SetAtlas(UISprite mSprite, UIAtlas mAtlas)
	{
		mSprite.atlas = mAtlas;
	}
}
