/*
 * Puts the current level's logo texture on this NGUI UITexture, on a material copy that this
 * component owns and later destroys. Awake and OnEnable cache the texture and can call
 * SetLogoToMachine with the current level name. loadTexture then looks up that level's
 * LevelDefinition. If the level has no logo it turns the texture and this component off. Otherwise
 * it clones or creates a material and assigns the logo. ownedMaterial holds the latest clone, so
 * the next load and OnDestroy can free it.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class SetUITextureToMachineLogo : MonoBehaviour
{
    public bool setToCurrentMachineOnAwake;
    public bool setToCurrentMachineOnEnable;

    private UITexture texture;
    private Material ownedMaterial;

	void Awake() {
        texture = gameObject.GetComponent<UITexture>();
        if(!setToCurrentMachineOnAwake)  {
            return;
        }
        if(LevelManager.CurrentLevel != null && LevelManager.currentLevelName != string.Empty) {
            SetLogoToMachine(LevelManager.currentLevelName);
        }
	}
	
    void OnEnable() {
        texture = gameObject.GetComponent<UITexture>();
        // This turns the texture back on in case a previous load found no logo and switched it
        // off.
        texture.enabled = true;
        if(!setToCurrentMachineOnEnable) {
            return;
        }
        if(LevelManager.CurrentLevel != null && LevelManager.currentLevelName != string.Empty) {
            SetLogoToMachine(LevelManager.currentLevelName);
        }
    }

    /// <summary>
    /// Destroys the material copy made by loadTexture so it doesn't outlive this component.
    /// </summary>
    void OnDestroy() {
        if (ownedMaterial != null)
        {
            Destroy(ownedMaterial);
            ownedMaterial = null;
        }
    }

    public void SetLogoToMachine(string machineName)
    {
        if (texture == null)
        {
            texture = gameObject.GetComponent<UITexture>();
        }

        loadTexture(machineName, texture);
    }

    private void loadTexture(string machineName, UITexture tex)
    {

        if (tex == null)
        {

            Debug.LogError(machineName + " tex is null man");

        }

        // The lookup is keyed by machine name. If no definition is found, nothing changes.
        LevelDefinition subLevel = LevelManager.Instance.GetLevelDefinition(machineName);
        if (subLevel)
        {
            Texture loc = subLevel.gameLogo;

            if (loc == null)
            {
                Debug.LogWarning("No Game Logo for " + subLevel.levelName);
                // The chained assignment switches off both the cached UITexture and this
                // component. OnEnable turns the texture back on when the component is enabled
                // again.
                texture.enabled = enabled = false;
            }
            else
            {
                Material mat;

                // Each load makes a new material. It copies the widget's current material when
                // there is one, so the assignment below never changes a material shared with other
                // objects.
                if (tex.material == null)
                {

                    mat = new Material(Shader.Find("Unlit/Transparent Colored"));

                }

                else
                {

                    mat = new Material(tex.material);

                }
                tex.material = mat;
                // Frees the copy from the previous load now that the widget uses the new one.
                if (ownedMaterial != null && ownedMaterial != mat)
                {
                    Destroy(ownedMaterial);
                }
                ownedMaterial = mat;
                tex.mainTexture = loc;
            }
        }
    }
}
