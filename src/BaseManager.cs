/*
 * Scene-change entry point: FadeAndLoadScene logs the request, fades the HUD out when a fader is
 * set, and then asks SceneManager to load the scene.
 */
using UnityEngine;

public class BaseManager : MonoBehaviour
{
    public static BaseManager Instance;

    public bool enableAutoBackToABM;
    public GraphicsFader graphicsFaderHud;

    private void Awake()
    {
        Instance = this;
    }

    public void FadeAndLoadScene(SceneLoadType type, string scene, string reason)
    {
        Debug.Log($"BaseManager: load {scene} ({type}), reason {reason}");

        if (graphicsFaderHud != null)
            graphicsFaderHud.FadeOut();

        SceneManager.Instance.LoadScene(scene, type);
    }
}
