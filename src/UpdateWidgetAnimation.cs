using UnityEngine;


/// <summary>
/// Widgets like the alpha tween will update their mesh and this is not required in Play and in fact is performance intensive, avoid it where possible
/// but using this component allows the widget to be updated in editor mode viewing the Start alpha animation.
/// </summary>
[ExecuteInEditMode]
public class UpdateWidgetAnimation : MonoBehaviour
{
    private UIWidget widget;
    /// <summary>
    /// Always true, so the mesh is rebuilt only when the color has actually changed.
    /// </summary>
    private bool onlyUpdateIfColorChanges = true;
    private Color lastColor = default(Color);
	// Use this for initialization
	void Start ()
    {
        widget = GetComponent<UIWidget>();
        // The starting color is cached so the first frame does not trigger a rebuild.
        lastColor = widget.color;
	}
    /// <summary>
    /// Update our widget when its color has changed
    /// </summary>
    void Update()
    {
        // Comparing the whole color also catches alpha tweens, which change only the a component.
        if (onlyUpdateIfColorChanges == false || lastColor != widget.color)
        {
            widget.ForceUpdate();
            lastColor = widget.color;
        }
    }
}
