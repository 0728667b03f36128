/*
 * Shows and hides a loader GameObject through a static Instance, recording when it was last shown.
 */
using System;
using UnityEngine;

public class LoaderService : MonoBehaviour
{
    public static LoaderService Instance;

    public GameObject loader;

    public DateTime lastTimeOpened;
    private bool isOpen = false;

    private void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        loader.SetActive(true);
        // DateTime.Now is local time; Hide leaves this value as it was.
        lastTimeOpened = DateTime.Now;
        isOpen = true;
    }

    public void Hide()
    {
        loader.SetActive(false);
        isOpen = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isOpen) return;
    }
}
