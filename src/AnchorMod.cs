/*
 * Base for components that react to the sibling UIAnchor: Awake runs OnAwake, which subscribes
 * OnAnchor to its onAnchor event, so overrides that skip base.OnAwake never subscribe.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnchorMod : MonoBehaviour {

	protected UIAnchor _Anchor;

	protected UIAnchor Anchor
	{
		get
		{
			if (_Anchor == null || _Anchor.gameObject == null)
			{
				_Anchor = gameObject.GetComponent<UIAnchor>();
			}
			
			return _Anchor;
		}
	}
	
	void Awake()
	{
		OnAwake ();
	}

	protected virtual void OnAwake ()
	{
		Anchor.onAnchor += OnAnchor;
	}

	protected virtual void OnAnchor ()
	{
		
	}
}
