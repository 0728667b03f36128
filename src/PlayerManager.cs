using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;

    private const string TutorializedKey = "Tutorialized_";

    private void Awake()
    {
        Instance = this;
    }

    public void Report(string s)
    {
        Debug.Log("[Player] " + s);
    }

    // Remembers that the player has done the named tutorial step.
    public void Tutorialized(string s)
    {
        PlayerPrefs.SetInt(TutorializedKey + s, 1);
        Report("tutorialized " + s);
    }
}
