/*
 * Mine scene singleton, set in Awake, holding its indicators and side area; EnableWaveTimerUI
 * shows the wave timer.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
    public static Mine Instance;

    public IndicatorManager IndicatorManager;
    public GameObject SideArea;

    [SerializeField] private GameObject waveTimerUI;

    private void Awake()
    {
        Instance = this;
    }

    public void EnableWaveTimerUI()
    {
        waveTimerUI.SetActive(true);
    }
}
