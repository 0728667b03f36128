using System.Collections.Generic;
using UnityEngine;

// The game's scene bookkeeping (not UnityEngine.SceneManagement): the active scene's name and
// the scenes loaded on top of it.
public class SceneManager : MonoBehaviour
{
    public static SceneManager Instance;

    [SerializeField] private string activeSceneName;

    private readonly List<string> additiveScenes = new List<string>();

    private void Awake()
    {
        Instance = this;
    }

    public string GetActiveSceneName()
    {
        return activeSceneName;
    }

    // An additive scene is loaded beside the active one, which stays active.
    public void LoadScene(string scene, SceneLoadType type)
    {
        if (type == SceneLoadType.Additive && !additiveScenes.Contains(scene))
            additiveScenes.Add(scene);
    }
}
