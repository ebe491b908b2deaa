/// <summary>
/// Hides this object through the overridden Hide as soon as the OnLevelLoadingSoon notification
/// arrives, after Awake registers for it.
/// </summary>
public class HideOrFadeOnLevelLoadingSoon : HideOrFadeBase
{
	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
	}

	protected override void Hide()
	{
		base.Hide();
	}

	protected override void Show()
	{
		base.Show();
	}

#region NOTIFICATIONS
	void OnLevelLoadingSoon()
	{
		Hide();
	}
#endregion
}
