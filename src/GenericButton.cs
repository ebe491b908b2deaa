/*
 * Holds inspector references to a button and its label; both components are required on this
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(UILabel))]
public class GenericButton : MonoBehaviour
{
    public UILabel label;
    public UIButton button;
}
