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
    }

    public void Show()
    {
    }

    public void Hide()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!isOpen) return;
    }
}
