/*
 * Fills a grid of machine slots, one per LevelManager level by index, with each machine's logo,
 * level and extra bonus plus a total, taken from MachineLeveling. Collect closes the bonus credits
 * window, shows the credits gain message with the total bonus, possibly an upsell window, and then
 * the bonus spin window. Activate runs on enable only when activateOnEnable is set; otherwise a
 * caller must invoke it.
 */
using UnityEngine;

public class BonusMachinesManager : MonoBehaviour {
    const float DELAY_COLLECT = .1f;
    const float DELAY = 4f;
    private LevelManager levelManager;
    public UISprite[] machinesSprite;
    public UITexture[] machinesTexture;
    public UILabel[] machinesLevel;
    public UILabel[] machinesBonus;
    public UILabel totalBonus;
    public GameObject bonusCreditsWindow;
    public GameObject bonusSpinWindow;
    public CreditsGainMessage creditsGainMessage;
    [SerializeField]
    GameObject postBonusUpsellWindow;
    public bool activateOnEnable = false;
    private Material[] createdMaterials;
    void OnEnable() {
        if (activateOnEnable) {
            Activate();
        }
    }
    public void Activate() {
        levelManager = (LevelManager)GameObject.FindObjectOfType(typeof(LevelManager));

        MachineLeveling machineLeveling = InstantiatorManager.GetInstanceOfType("MachineLeveling") as MachineLeveling;
        if (levelManager && machineLeveling != null) {
            // The loop is bounded by machinesLevel, so the sprite, texture and bonus arrays, when
            // used, need at least as many entries, and so does levels.
            for (int i = 0; i < machinesLevel.Length; i++) {
                // Set sprites if needed:
                if (machinesSprite.Length > 0 && machinesSprite[i]) {
                    machinesSprite[i].spriteName = levelManager.levels[i].levelName;
                }
                // Set Textures if needed
                if (machinesTexture.Length > 0 && machinesTexture[i]) {
                    // Each call gives the texture a fresh material copied from its current one, or
                    // built on the Unlit/Transparent Colored shader, and destroys the copy made by
                    // the previous call, so repeated activations do not pile up materials.
                    if (createdMaterials == null) {
                        createdMaterials = new Material[machinesTexture.Length];
                    }
                    Material previous = createdMaterials[i];
                    Material m;
                    if (machinesTexture[i].material == null) {
                        m = new Material(Shader.Find("Unlit/Transparent Colored"));
                    } else {
                        m = new Material(machinesTexture[i].material);
                    }
                    machinesTexture[i].material = m;
                    if (previous != null && previous != m) {
                        Destroy(previous);
                    }
                    createdMaterials[i] = m;
                    machinesTexture[i].mainTexture = this.loadTexture(levelManager.levels[i].levelName);
                }
                if (machinesLevel[i]) {
                    machinesLevel[i].text = machineLeveling.getMachineLevel(levelManager.levels[i].levelName).ToString();
                }
                if (machinesBonus[i]) {
                    machinesBonus[i].text = "+" + machineLeveling.getExtraBonus(levelManager.levels[i].levelName).ToString();
                }
            }
            totalBonus.text = "+" + machineLeveling.getTotalBonus().ToString();
        }
    }
    public void Close() {
        NGUITools.SetActive(gameObject, false);
    }
    public void Collect() {
        NGUITools.SetActive(bonusCreditsWindow, false);
        DelayCollect();
        // The upsell window shows once the player reaches the unlock level of the PURCHASE BUNDLES
        // feature, or level 5 if there is no such feature or no locker; the bonus spin window
        // opens in every case.
        int targetLevel = 5;
        if (FeatureLocker.Instance != null) {
            FeatureLocker.LockedFeature feature = FeatureLocker.Instance.GetFeatureFromName("PURCHASE BUNDLES");
            if (feature != null) {
                targetLevel = feature.unlockLevel;
            }
        }
        if (App.Player.level >= targetLevel) {
            OtherWindowsManager.Instance.ShowWindow(postBonusUpsellWindow);
            MonoSingleton<GameControlUI>.Instance.HideMainMenuUI();
        }
        bonusSpin();
    }
    void bonusSpin() {
        OtherWindowsManager.Instance.ShowWindow(bonusSpinWindow);
        MonoSingleton<GameControlUI>.Instance.HideMainMenuUI();
        Game.InitBonusSpins();
    }
    void showCreditsGainMessage() {
        OtherWindowsManager.Instance.ShowWindow(creditsGainMessage.gameObject);
    }
    /// <summary>
    /// Runs immediately: the gain message is filled now if MachineLeveling exists, otherwise by
    /// onMachineLeveling once it does.
    /// </summary>
    void DelayCollect() {
        showCreditsGainMessage();
        MachineLeveling machineLeveling = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, onMachineLeveling) as MachineLeveling;
        if (machineLeveling != null) {
            creditsGainMessage.SetValue(machineLeveling.getTotalBonus());
        }
    }
    void onMachineLeveling(Component comp) {
        creditsGainMessage.SetValue(((MachineLeveling)comp).getTotalBonus());
    }
    Texture loadTexture(string machineName) {
        Debug.Log("loadTexture " + machineName);
        string game = SlotsApp.game.ToString();
        // The logo is loaded from Resources under atlas/<game>/GameLogos/<machine name>; a missing
        // one is logged and returned as null.
        string texturePath = "atlas/" + game + "/GameLogos/" + machineName;
        Texture texture = Resources.Load(texturePath) as Texture;
        if (texture == null) {
            Debug.LogError("could not find: " + texturePath);
        }
        return texture;
    }

}
