using UnityEngine;

/// <summary>
/// Allows editor to drag/drop desired <Game> App to bootstrap for testing w/o server access
/// </summary>
[ExecuteInEditMode]
public class GameAppBootstrapper : MonoBehaviour {

    /// <summary>
    /// The game we're currently bootstrapping
    /// </summary>
    [SerializeField]
    public AllTheGames _GameToBootstrap;
    private AllTheGames _LastGameToBootstrap;

    /// <summary>
    /// Assets/Resource-ready path and name of app to attempt load
    /// </summary>
    [HideInInspector]
    public string GamePathName { get { return "SlotsApp_" + _GameToBootstrap; } }

    /// <summary>
    /// TryToLoadApp returns at once in play mode, so this only has an effect while in the editor.
    /// </summary>
    void Awake() {
        TryToLoadApp();
    }

    void Update() {
        if (Application.isPlaying) return;

        // When the selected game changes in the inspector, any App in the scene is destroyed and
        // the new game's app is loaded.
        if (_LastGameToBootstrap != _GameToBootstrap) {
            if (HasApp()) {
                DestroyImmediate(ExistingApp.gameObject);
                Debug.LogError("Destroyed old <Game>App");
            }
            TryToLoadApp();
        }
    }

    /// <summary>
    /// Loads the <Game>App if none exists yet
    /// </summary>
    private void TryToLoadApp() {
        if (Application.isPlaying) return;

        if (!HasApp()) {
            // Example: for a game value X, this loads "game/X/SlotsApp_X" from Resources.
            string resourcePath = "game/" + _GameToBootstrap + "/" + GamePathName;

            GameObject loadedResource = Resources.Load(resourcePath) as GameObject;
            // On a missing prefab, _LastGameToBootstrap is left unchanged, so Update retries every
            // editor frame until one exists.
            if (null == loadedResource) {
                Debug.LogError(gameObject + " tried to load a " + GamePathName + " for you, but no " + GamePathName + " prefab exists in game/" + GamePathName + "/ -- please move your <Game>App prefab to that location. -Robin :)");
                return;
            }

            GameObject _loadedResource = Instantiate(loadedResource) as GameObject;
            _loadedResource.name = GamePathName + "App (store copy)";

            Debug.LogError(gameObject + " loaded a " + _loadedResource.name + " for you! :)");
        }

        _LastGameToBootstrap = _GameToBootstrap;
    }

    private bool HasApp() {
        bool ret = false;

        if (null != ExistingApp) {
            ret = true;
        }

        return ret;
    }

    private App ExistingApp {
        get {
            // Looks up any App in the scene, not only one created by this bootstrapper.
            return FindObjectOfType<App>();
        }
    }

}
