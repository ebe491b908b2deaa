/*
 * Scrolls one shared material's texture offset by uvAnimationRate per second, and writes the
 * offset only while the renderer is enabled.
 */
using UnityEngine;


[RequireComponent(typeof(MeshRenderer))]
public class ScrollUV : MonoBehaviour
{
	public int materialIndex = 0;
	public string shaderProperty = "_MainTex";
	public Vector2 uvAnimationRate = new Vector2(1.0f, 1.0f);
	
	Vector2 uvOffset = Vector2.zero;
	
	void LateUpdate()
	{
		uvOffset += (uvAnimationRate * Time.deltaTime);
		
		if (renderer.enabled)
		{
			renderer.sharedMaterials[materialIndex].SetTextureOffset(shaderProperty, uvOffset);
		}
	}
}
