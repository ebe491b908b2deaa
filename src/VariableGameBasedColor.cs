/*
 * At start, sets the shared material's color to the currency theme color, which changes every
 * renderer that shares that material.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class VariableGameBasedColor : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        MeshRenderer mr = transform.GetComponent<MeshRenderer>();
        mr.sharedMaterial.color = App.Configuration.storeConfig.CurrencyTheme.GetCurrencyColor();
	}
}
