/*
 * Sets a UIPanel's clip region for portrait or landscape when the base layout repositions. Each
 * orientation keeps its own center, size and softness. Reposition copies the chosen set into the
 * panel's clipRange and clipSoftness. saveNow copies the panel's current clip back into a layout
 * record and clears that record's flag.
 */
using System;
using UnityEngine;

public class UISavedLayoutPanel : UISavedLayout
{
    [Serializable]
    public class UISavedLayoutData
    {
        public bool saveNow;
        public Vector2 center = new Vector2(0, 0);
        public Vector2 size = new Vector2(0, 0);
        public Vector2 softness = new Vector2(0, 0);
    }

    private UISavedLayoutData currentLayout;

    public UISavedLayoutData portraitLayout;
    public UISavedLayoutData landscapeLayout;

    private UIPanel panel;

    // Use this for initialization
    protected void Start()
    {
        panel = this.GetComponent<UIPanel>();
    }

    protected void Update()
    {

    }

    protected override void Reposition(UISavedLayoutType layout)
    {
        base.Reposition(layout);

        if (layout == UISavedLayoutType.Portrait)
        {
            currentLayout = portraitLayout;
        }
        else
        {
            currentLayout = landscapeLayout;
        }

        // Reposition can run before Start has cached the panel, so the panel is fetched here when
        // needed.
        if (panel == null)
        {
            panel = this.GetComponent<UIPanel>();
        }

        // clipRange packs center into x,y and size into z,w; for example, center (0,50) and size
        // (400,300) give (0,50,400,300).
        Vector4 clipRange = new Vector4(currentLayout.center.x, currentLayout.center.y, currentLayout.size.x, currentLayout.size.y);
        panel.clipRange = clipRange;
        panel.clipSoftness = currentLayout.softness;
    }

    private void saveNow(UISavedLayoutData layout)
    {
        layout.saveNow = false;
        layout.center = new Vector2(panel.clipRange.x, panel.clipRange.y);
        layout.size = new Vector2(panel.clipRange.z, panel.clipRange.w);
        layout.softness = panel.clipSoftness;
    }

}
