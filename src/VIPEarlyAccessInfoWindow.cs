// The window that tells a player a machine is open early for VIPs: it shows the machine's art and
// logo in a border of the machine's colour. MachineDisplayRoot fills it in before showing it.
using UnityEngine;

public class VIPEarlyAccessInfoWindow : MonoBehaviour
{
	public UISprite borderColor;
	public UISprite machineSprite;
	public UISprite logoSprite;
	public GameObject closeButton;

	void Awake()
	{
		if (closeButton != null)
		{
			UIEventListener.Get(closeButton).onClick += go => NGUITools.SetActive(gameObject, false);
		}
	}
}
