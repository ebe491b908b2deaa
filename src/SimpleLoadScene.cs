/*
 * Starts the shared load-time timer, then loads the scene named in sceneName.
 */
using UnityEngine;

public class SimpleLoadScene : MonoBehaviour
{
    public string sceneName;

    public void doLoadScene()
    {
        TestSceneLoadTime.startTimer.Invoke();

        Application.LoadLevel(sceneName);
    }
}
