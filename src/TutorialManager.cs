/*
 * Drives a numbered tutorial for the first round. EventsController handlers and internal calls
 * advance tutorialState; SetTutorialState saves each step in PlayerPrefs and runs its action, such
 * as opening the market or blacksmith popups, changing the hint text, reporting to
 * QuestProgression or moving arrow markers. Arrows are copies of tutorialMarker stored in
 * arrowMarker by integer key. iMark holds the current key, and steps raise it by fixed amounts
 * before showing the next arrow. The class also keeps level-sorted lists of own and enemy bases.
 * When the player reaches home, it closes the bridge, rebuilds the NavMesh and reveals the enemy
 * base marker.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

[DefaultExecutionOrder(-10)]
public partial class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the execution order of -10 runs that before scripts at the default order of 0.
    /// </summary>
    public static TutorialManager Instance;

    [SerializeField] GameObject bridge;
    [SerializeField] NavMeshSurface navMeshSurface;
    [SerializeField] GameObject bridgeFence;

    [Header("Reach Home")]
    [SerializeField] Sprite emptyBaseIcon;
    [SerializeField] ReturnHomeMarker returnHomeMarker;
    [SerializeField] ReturnHomeMarker enemyBaseMarker;
    [SerializeField] Transform enemyBaseCollider;
    [SerializeField] ReturnHomeMarker tutorialMarker;
    [SerializeField] ReturnHomeMarker chestMarker;
    [SerializeField] Transform chestTarget;

    [Header("Collect Rocks")]
    [SerializeField] Sprite interstIcon;
    [SerializeField] Sprite rockIcon;
    [SerializeField] Transform collectMinerRock;
    [SerializeField] MarketPopupUI marketUI;
    [SerializeField] BlackSmithPopupUI blacksmithUI;

    [SerializeField] List<BaseController> baseList;
    [SerializeField] List<BaseController> enemyBaseList;
    /// <summary>
    /// The keys come from iMark, which the steps raise by 1, 15, 20 or 1000 before showing a new
    /// arrow.
    /// </summary>
    Dictionary<int, GameObject> arrowMarker = new Dictionary<int, GameObject>();

    /// <summary>
    /// Holds 0 until Start reads the saved value; SetTutorialState changes it only during the first
    /// round.
    /// </summary>
    int tutorialState = 0;

    [Header("Hints")]
    [SerializeField] TMP_Text tutorialText;
    [SerializeField] Transform cameraFocus;
    [SerializeField] float cameraMoveTime = 1f;
    [SerializeField] float cameraHoldTime = 1.5f;

    // The key of the arrow marker the tutorial currently points with.
    int iMark;


    /// <summary>
    /// Re-sorts the whole list on each add, by level and then index; for example, bases (index 2,
    /// level 1), (0, 2), (1, 1) end up as (1, 1), (2, 1), (0, 2).
    /// </summary>
    public void AddToBaseList(BaseController baseController)
    {
        baseList.Add(baseController);

        // List.Sort is not stable, so the level sort compares the index too, keeping index order
        // among bases of equal level.
        baseList.Sort((x, y) => x.BaseIndex.CompareTo(y.BaseIndex));
        baseList.Sort((x, y) => x.BaseLevel != y.BaseLevel ? x.BaseLevel.CompareTo(y.BaseLevel) : x.BaseIndex.CompareTo(y.BaseIndex));
    }

    /// <summary>
    /// Same ordering rule as AddToBaseList, applied to the enemy list.
    /// </summary>
    public void AddToEnemyBaseList(BaseController baseController)
    {
        enemyBaseList.Add(baseController);

        enemyBaseList.Sort((x, y) => x.BaseIndex.CompareTo(y.BaseIndex));
        enemyBaseList.Sort((x, y) => x.BaseLevel != y.BaseLevel ? x.BaseLevel.CompareTo(y.BaseLevel) : x.BaseIndex.CompareTo(y.BaseIndex));
    }

    /// <summary>
    /// The tutorial marker's ALife comes first, followed by one entry per base in level-then-index
    /// order.
    /// </summary>
    public ALife[] GetDestructibleBaseList()
    {
        List<ALife> list = new List<ALife>();
        list.Add(tutorialMarker.GetComponent<ALife>());
        for (int i = 0; i < baseList.Count; i++)
        {
            list.Add(baseList[i].GetComponent<ALife>());
        }
        return list.ToArray();
    }

    public ALife[] GetEnemyDestructibleBaseList()
    {
        List<ALife> list = new List<ALife>();
        for (int i = 0; i < enemyBaseList.Count; i++)
        {
            list.Add(enemyBaseList[i].GetComponent<ALife>());
        }
        return list.ToArray();
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Restores the saved step and keeps the current 0 when nothing was stored.
        tutorialState = PlayerPrefs.GetInt("tutorialState", tutorialState);
    }

    /// <summary>
    /// After one second, asks GameManager for a rock within 1000 and points every miner under the
    /// base at it; if none is found, the miners are left unchanged.
    /// </summary>
    IEnumerator SwitchToNearestRock()
    {
        yield return new WaitForSeconds(1f);

        AIController newRock = GameManager.Instance.FindSuitableRock(1000, out Vector3 target);
        if (newRock)
        {
            MinerController[] miners = BaseController.Instance.GetComponentsInChildren<MinerController>();

            foreach (var item in miners)
            {
                item.SetNewIdleAndTarget(newRock.transform);
            }
        }
        
        yield break;

    }

    private void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so a disabled manager receives no
        // events.
        EventsController.OnPlayerGetCoinEvent += EventsController_OnPlayerGetCoinEvent;
        EventsController.OnBulkDepositRockEvent += EventsController_OnBulkDepositRockEvent;
        EventsController.OnAutoMinerFullEvent += EventsController_OnAutoMinerFullEvent;
        EventsController.OnReachHomeEvent += ReachHome;
        EventsController.OnWaveTimerStartEvent += OnWaveTimerStart;
        EventsController.OnSendMsgEvent += ShowEnemyBaseMarker;
        EventsController.OnEnemyTowerFallEvent += EnemyTowerFall;
    }

    /// <summary>
    /// Only in the first round: a full auto miner advances step 7 to 8 or step 10 to 11, and other
    /// steps ignore it.
    /// </summary>
    private void EventsController_OnAutoMinerFullEvent()
    {
        if (!GameManager.Instance.firstRound) return;

        if (tutorialState == 7)
            SetTutorialState(8);
        else if (tutorialState == 10)
        {
            SetTutorialState(11);
        }
    }
    /// <summary>
    /// Outside the first round, an open blacksmith or market popup resets resource deposits,
    /// restarts everything and shows the wave timer. All coroutines on this manager are then
    /// stopped, including a pending camera move.
    /// </summary>
    private void PlayerUsedBlacksmith()
    {
        if (!GameManager.Instance.firstRound)
        {
            if (blacksmithUI.gameObject.activeSelf || marketUI.gameObject.activeSelf)
            {
                EventsController.FireOutOfResourceDeposit(false);
                EventsController.RestartAll();
                Mine.Instance.EnableWaveTimerUI();
            }

            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Because of the else, each coin event advances at most one step, so two events take step 8 to
    /// 10.
    /// </summary>
    private void EventsController_OnPlayerGetCoinEvent(int arg1, Vector3 arg2)
    {
        if (tutorialState == 9)
        {
            SetTutorialState(10);
        }
        else if (tutorialState == 8)
        {
            SetTutorialState(9);
        }
    }
    /// <summary>
    /// Step 4 becomes 5. Step 6 becomes 7, moves the market panel's first child to y 550 and, in
    /// the first round, hides its first status image.
    /// </summary>
    private void TutorialStateGoToMarketUpgrade()
    {
        if (tutorialState >= 4)
        {
            if (tutorialState == 4)
                SetTutorialState(5);
            else if (tutorialState == 6)
            {
                SetTutorialState(7);
                marketUI.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 550);
                if (GameManager.Instance.firstRound)
                    marketUI.StatusImages[0].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The two checks are separate, but setting 6 cannot satisfy the check for 11, so one call
    /// advances at most one step.
    /// </summary>
    private void TutorialStateGotoBlacksmith()
    {
        if (tutorialState == 5)
        {
            SetTutorialState(6);
        }
        if (tutorialState == 11)
        {
            SetTutorialState(12);
        }
    }

    private void EventsController_OnBulkDepositRockEvent(int count)
    {
    }

    private void OnDisable()
    {
        EventsController.OnBulkDepositRockEvent -= EventsController_OnBulkDepositRockEvent;
        EventsController.OnPlayerGetCoinEvent -= EventsController_OnPlayerGetCoinEvent;
        EventsController.OnAutoMinerFullEvent -= EventsController_OnAutoMinerFullEvent;
        EventsController.OnReachHomeEvent -= ReachHome;
        EventsController.OnWaveTimerStartEvent -= OnWaveTimerStart;
        EventsController.OnSendMsgEvent -= ShowEnemyBaseMarker;
        EventsController.OnEnemyTowerFallEvent -= EnemyTowerFall;
    }

    /// <summary>
    /// Sets step 1, flies the camera to the focus and back, and rebuilds the NavMesh so paths match
    /// the bridge and fence just switched on.
    /// </summary>
    void ReachHome()
    {
        SetTutorialState(1);

        StartCoroutine(MoveCameraIE(false));

        //close its doors
        bridge.SetActive(true);
        bridgeFence.SetActive(true);

        navMeshSurface.BuildNavMesh();

        // Invoke finds SetEnemyBase by its name, so renaming that method silently breaks this
        // delayed call.
        Invoke("SetEnemyBase", 2.6f);

        enemyBaseCollider.gameObject.SetActive(true);

        // Arrows are hidden while the enemy marker's target state is on and shown again when it
        // turns off. Each ReachHome call adds these listeners again.
        enemyBaseMarker.onTargetStateChanged.AddListener(isEnabled => SetAllMarker(!isEnabled));

        // Once the enemy base is reached, the tutorial marker gets the same hide-arrows rule and
        // is switched on.
        enemyBaseMarker.onReachedHome.AddListener(() =>
        {
            tutorialMarker.onTargetStateChanged.AddListener(isEnabled => SetAllMarker(!isEnabled));

            tutorialMarker.SetReturnHomeMarker(true);
        });
    }

    void SetEnemyBase()
    {
        enemyBaseMarker.target = enemyBaseCollider;
        enemyBaseMarker.SetReturnHomeMarker(true);
    }

    void OnWaveTimerStart()
    {
        enemyBaseMarker.SetReturnHomeMarker(false);
    }

    /// <summary>
    /// Other message types leave the marker unchanged.
    /// </summary>
    void ShowEnemyBaseMarker(string msg, SendMsgType eventType)
    {
        if (eventType == SendMsgType.AttackStarted)
            enemyBaseMarker.SetReturnHomeMarker(true);
    }

    void BaseCreatedTest()
    {
    }

    // The enemy base is down: its marker goes and the chest marker points at the reward.
    void EnemyTowerFall()
    {
        chestTarget.gameObject.SetActive(true);
        enemyBaseMarker.SetReturnHomeMarker(false);
        chestMarker.target = chestTarget;
        chestMarker.SetReturnHomeMarker(true);
    }

    void ShowArrow(int index)
    {
        ShowArrowAt(index, interstIcon);
    }

    // A copy of the tutorial marker, kept under index; without a location it keeps the tutorial
    // marker's target.
    void ShowArrowAt(int index, Sprite icon, [Optional] Transform location, float zDist = 1000)
    {
        var marker = Instantiate(tutorialMarker, tutorialMarker.transform.parent);
        marker.gameObject.AddComponent<Marker>();
        if (location != null) marker.target = location;
        marker.zDistance = zDist;
        marker.SetHomeIcon(icon);
        marker.SetMarkerTo(true);
        arrowMarker[index] = marker.gameObject;
    }

    /// <summary>
    /// Only in the first round with removeMarker set: hides the arrow under index, raises iMark by
    /// one and shows a fresh arrow under that key.
    /// </summary>
    void BaseCompleted(int index, bool removeMarker = true)
    {
        if (GameManager.Instance.firstRound && removeMarker)
        {
            arrowMarker[index].SetActive(false);
            iMark++;
            arrowMarker.Add(iMark, arrowMarker[index]);
            ShowArrow(iMark);
        }
    }

    /// <summary>
    /// Destroyed markers compare as false in Unity, so they are skipped.
    /// </summary>
    void SetAllMarker(bool enable)
    {
        foreach (var marker in arrowMarker.Values)
            if (marker) marker.SetActive(enable);
    }

    /// <summary>
    /// An unknown key does nothing. Otherwise iMark becomes index. Outside the first round the
    /// marker is only flagged with kill_marker and stays stored. In the first round it is
    /// destroyed, and step 0 or 3 reports step 1 or 4 to QuestProgression.
    /// </summary>
    public void RemoveMarker(int index)
    {

        if (arrowMarker.ContainsKey(index))
        {
            iMark = index;

            if (GameManager.Instance.firstRound == false)
            {
                arrowMarker[iMark].GetComponent<Marker>().kill_marker = true;
                return;
            }

            Destroy(arrowMarker[iMark].gameObject);

            switch (tutorialState)
            {
                case 0:
                    QuestProgression.SetTutorialState(1);
                    break;
                case 3:
                    QuestProgression.SetTutorialState(4);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only in the first round at step 0: clears the tutorial marker's listeners, moves iMark 1000
    /// ahead and asks the indicator manager to refresh its pointer if anything listens.
    /// </summary>
    void BaseCreated(int index)
    {
        Debug.Log("BaseCreated" + tutorialState);

        if (GameManager.Instance.firstRound == false)
        {
            return;
        }

        switch (tutorialState)
        {
            case 0:
                // A new lambda would match no listener added earlier, so they are all removed.
                tutorialMarker.onTargetStateChanged.RemoveAllListeners();

                iMark += 1000;

                Mine.Instance.IndicatorManager.onPointerUpdate?.Invoke();
                break;

            default:
                break;
        }


    }

    /// <summary>
    /// Outside the first round nothing changes, not even the saved value. Steps 1, 2, 9 and any
    /// above 12 are saved with no action.
    /// </summary>
    void SetTutorialState(int state)
    {
        if (!GameManager.Instance.firstRound) return;
        tutorialState = state;
        PlayerPrefs.SetInt("tutorialState", state);

        print("SetTutorialState " + state);

        Debug.LogError("state " + state);

        switch (state)
        {
            case 1:

                break;

            case 3:
                SetNextArrow(iMark);
                break;
            case 4:
                SpawnMarket();
                break;
            case 5:
                StopGoToMarket();
                break;
            case 6:
                SpawnBlacksmith();
                break;
            case 7:
                SetNextArrow(iMark);
                break;
            case 8:
                StopFillRockAuto();
                break;
            case 9:
                break;
            case 10:
                BackToHomeByArrow();
                break;
            case 11:
                BackToHomeByArrow_2();
                break;
            case 12:
                StopGoToBlacksmithOP();
                break;
            default:
                break;
        }

        // Step 8, reached from a full auto miner, reports the step and sends the player home to
        // unload.
        void StopFillRockAuto()
        {
            QuestProgression.SetTutorialState(8);

            UpdateTutorialText("return home for unloading the backpack");
        }


        // Step 4 opens the market popup and shows an arrow under the current key.
        void SpawnMarket()
        {
            QuestProgression.SetTutorialState(4);

            marketUI.gameObject.SetActive(true);

            UpdateTutorialText("Go upgrade then come back");

            ShowArrow(iMark);
        }


        // RemoveMarker first resets iMark to the removed key, so the next arrow lands 1000 keys
        // past it.
        void StopGoToMarket()
        {
            marketUI.GetComponentInChildren<Button>().interactable = true;

            QuestProgression.SetTutorialState(5);
            RemoveMarker(iMark);


            UpdateTutorialText("Go to the Blacksmith, for merging the rock");

            iMark += 1000;

            ShowArrow(iMark);
        }
        // RemoveMarker leaves iMark on the removed key, so the new arrow reuses that key. The
        // blacksmith popup is faded out and blocked before being switched off.
        void BackToHomeByArrow_2()
        {
            QuestProgression.SetTutorialState(11);
            RemoveMarker(iMark);

            BaseController.Instance.GetComponentInChildren<MinerController>().SetFillOutside(1);


            ShowArrow(iMark);

            UpdateTutorialText("Go to the Blacksmith");

            blacksmithUI.canvas_group.alpha = 0;
            blacksmithUI.canvas_group.interactable = false;
            blacksmithUI.canvas_group.blocksRaycasts = false;
            blacksmithUI.gameObject.SetActive(false);

        }

        // Step 6 removes the current arrow, shows the golden rock choice and calls
        // SetFillOutside(0) on the base's first miner.
        void SpawnBlacksmith()
        {
            QuestProgression.SetTutorialState(6);
            RemoveMarker(iMark);

            UpdateTutorialText("Choose one of two golden rocks");

            BaseController.Instance.GetComponentInChildren<MinerController>().SetFillOutside(0);
        }
        // Step 13 has no action and is only saved; the arrow is then removed and the hint cleared.
        void StopGoToBlacksmithOP()
        {
            SetTutorialState(13);
            RemoveMarker(iMark);

            UpdateTutorialText("");
        }

        // Step 10 disables the blacksmith button and shows an arrow 15 keys past the current one.
        void BackToHomeByArrow()
        {
            blacksmithUI.GetComponentInChildren<Button>().interactable = false;

            QuestProgression.SetTutorialState(10);
            iMark += 15;

            ShowArrow(iMark);
        }
    }

    /// <summary>
    /// If index is stored, RemoveMarker first sets iMark to it; for example, index 5 gives the new
    /// arrow key 25.
    /// </summary>
    void SetNextArrow(int index)
    {
        RemoveMarker(index);
        iMark += 20;
        ShowArrow(iMark);
    }

    /// <summary>
    /// A miner not allowed to unload stops here. An active drop pod holding rocks is reported and
    /// marks the Return Home tutorial; in the first round the drop pod mark and return-home
    /// indicator are switched off and the side area is shown.
    /// </summary>
    private void OnTriggerEnterFromChild(Collider other)
    {
        if (other.TryGetComponent(out MinerController mc))
            if (mc.IsAllowedForUnload == false) return;

        if (other.TryGetComponent(out DropPod pod))
        {
            if (!pod.isActiveAndEnabled) return;
            if (pod.GetCount() <= 0) return;

            PlayerManager.Instance.Report("tut dropped off rocks " + pod.dropCount);
            PlayerManager.Instance.Tutorialized("Return Home");

            if (GameManager.Instance.firstRound)
            {
                Mine.Instance.IndicatorManager.SetMarkDropPod(false);
                Mine.Instance.SideArea.SetActive(true);
                Mine.Instance.IndicatorManager.ShowReturnHome(false);
            }
        }
    }

    private void OnTriggerExitFromChild(Collider other)
    {
        Debug.LogError("OnTriggerExitFromChild " + other.name);

    }


    void UpdateTutorialText(string text)
    {
        tutorialText.text = text;
    }

    // Flies the camera to cameraFocus and, unless it should stay there, back to where it was.
    IEnumerator MoveCameraIE(bool stayAtFocus)
    {
        // Prefers the CameraManager's current camera and falls back to Camera.main; with no camera
        // or no focus the coroutine ends at once.
        var cam = CameraManager.Instance != null && CameraManager.Instance.CurrentCamera != null
            ? CameraManager.Instance.CurrentCamera
            : Camera.main;
        if (cam == null || cameraFocus == null) yield break;

        var start = cam.transform.position;
        cam.transform.DOMove(cameraFocus.position, cameraMoveTime);
        // The wait covers the tween plus the hold, so with the defaults the return starts after
        // 2.5 seconds.
        yield return new WaitForSeconds(cameraMoveTime + cameraHoldTime);

        if (stayAtFocus) yield break;

        cam.transform.DOMove(start, cameraMoveTime);
        yield return new WaitForSeconds(cameraMoveTime);
    }

    /// <summary>
    /// Only sets GameManager's gotoLevel flag.
    /// </summary>
    public void GotoNextLevel()
    {
        GameManager.Instance.gotoLevel = true;
    }
}
