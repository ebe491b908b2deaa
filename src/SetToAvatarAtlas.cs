/*
 * On each enable, points the sprite at the avatar manager's atlas if that manager exists. If the
 * object has no UIPanel, it adds a temporary one first and destroys it afterwards.
 */
using UnityEngine;


[RequireComponent(typeof(UISprite))]
public class SetToAvatarAtlas : MonoBehaviour 
{
	private UISprite sprite { get { return GetComponent<UISprite>(); } }


	void OnEnable()
	{
		bool isUIPanel = false;
		UIPanel tempUIPanelComponent = null;
		if (GetComponent<UIPanel>() != null)
		{
			isUIPanel = true;
		}
		else
		{
			tempUIPanelComponent = this.gameObject.AddComponent<UIPanel>();
		}

		if (AvatarManager.Instance != null)
		{
			sprite.atlas = AvatarManager.Instance.avatarAtlas;
		}
		
		if (!isUIPanel){
			Destroy(tempUIPanelComponent);
		}
	}
}
