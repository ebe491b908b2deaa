/*
 * Each time the object is enabled, applies color to its NGUI widget and to the text mesh's last
 * character. With runOnce set, this happens only the first time.
 */
using UnityEngine;

public class SetColorOnEnable : MonoBehaviour
{
	
	public bool runOnce = false;
	private bool ranAlready = false;
	
	public Color color = Color.white;
	public EasyFontTextMesh easyFontTM;
	
	
	public void OnEnable()
	{
		if(runOnce && ranAlready)
		{
			return;
		}
		
		ranAlready = true;
		UIWidget temp = gameObject.GetComponent<UIWidget>();

		if(temp != null)
		{
			temp.color = color;
		}

		if(easyFontTM != null)
		{
			easyFontTM.SetLastCharacterColor(color);
		}
	}
}
