using System;
using UnityEngine;

// Holds the player's objects for the rest of the game and hands on messages by TypeID.
public class GM : MonoBehaviour
{
    public static GM shared;

    public JourneyManager journeyManager = new JourneyManager();
    public User user = new User();

    [HideInInspector] public PlayerController playerController;
    [HideInInspector] public UIHealth playerHealth;

    public int armorLevel;

    public event Action<string, TypeID> OnCallMessage;

    private void Awake()
    {
        shared = this;
    }

    public void CallMessage(string msg, TypeID id)
    {
        OnCallMessage?.Invoke(msg, id);
    }

    public void ArmorLevelUp(int level)
    {
        armorLevel = level;
    }
}
