/*
 * Runs the AI side of one battle scene. Start waits for any party in progress to end and runs an
 * optional ad step, then starts a 20-second battle timer, subscribes to tower-fall, home-reach and
 * wave events, and launches the Tick loop. The first townhall attack by the player's hero calls
 * StartAttack, which spawns player and enemy soldiers. From then on, Tick prunes dead units, sends
 * a new player wave whenever WaveSystem has none alive outside idle, moves player soldiers to
 * random buffer-zone points, and lets each enemy hit one player soldier. Tower falls and the
 * timer's end all lead to OnHomeReach.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TMPro;
using DG.Tweening;
using DG.Tweening.Core;

/// <summary>
/// An order of -2 runs this script's Awake and OnEnable before those of scripts left at the default
/// order, so Instance is set before their Awake runs.
/// </summary>
[DefaultExecutionOrder(-2)]
public class AIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if a second manager wakes, it replaces the first.
    /// </summary>
    public static AIManager Instance;
    [Header("Base Attack")]
    public CanvasGroup attackUI;
    public TMP_Text attackTimer;
    [Header("Enemy Base")]
    public EnemyHeroController enemyHero;
    public Transform enemyHeroDefendPoint;
    public Transform enemyHeroAttackPoint;

    [Space(10f)]
    [SerializeField]
    private FreeUnitPopupUI freeUnitPopup;
    /// <summary>
    /// Sized in Awake to the number of player bases, with every slot left null.
    /// </summary>
    [Tooltip("Don't Change after play")]
    private ALife[] targetPlayerBase;
    /// <summary>
    /// Sized in Awake, then replaced in Start by a shuffled copy of the enemy bases.
    /// </summary>
    [Tooltip("Don't Change after play")]
    [Space(5f)]
    private ALife[] targetEnemyBase;

    /// <summary>
    /// Tick checks this at the top of each loop and ends when it is true.
    /// </summary>
    bool exitTick;
    /// <summary>
    /// Set once by StartAttack; until then Tick skips the player-soldier section.
    /// </summary>
    bool startAttacking = false;
    /// <summary>
    /// The battle timer from Start, killed when either side's tower falls.
    /// </summary>
    Tween attackTimerTween;

    /// <summary>
    /// Each entry supplies a prefab, and its pathPoint serves as one possible spawn position.
    /// </summary>
    [SerializeField] SoldierSpawnInfo[] npcSpawnList;
    [SerializeField] SoldierSpawnInfo[] enemySpawnList;

    /// <summary>
    /// Player soldiers of the current wave; Tick moves them and enemies damage them.
    /// </summary>
    List<NPCController> allNPC;
    List<NPCController> allEnemy;

    bool waveTimerStarted;

    /// <summary>
    /// Built in Start before Tick begins, so Tick can always read its bufferZone.
    /// </summary>
    AISpawner aiSpawner;

    #region Wave System

    /// <summary>
    /// Spawns ten soldiers from the given prefab, emptying allNPC first so it holds only this
    /// batch.
    /// </summary>
    public void AddPlayerSoldiers(SoldierSpawnInfo info)
    {
        allNPC.Clear();
        for (int i = 0; i < 10; i++)
        {
            // The position comes from a random entry of npcSpawnList, not from info, so ten
            // soldiers can land on different entries' points.
            NPCController npcController = Instantiate(info.soldierPrefab, npcSpawnList[UnityEngine.Random.Range(0, npcSpawnList.Length)].pathPoint.position, Quaternion.identity).GetComponent<NPCController>();
            // Activates the clone even if the prefab was saved inactive.
            npcController.gameObject.SetActive(true);

            allNPC.Add(npcController);
        }
    }
    /// <summary>
    /// Unlike the player version, this appends without clearing, so enemies from earlier calls stay
    /// in allEnemy.
    /// </summary>
    public void AddEnemySoldiers(SoldierSpawnInfo info)
    {
        for (int i = 0; i < 10; i++)
        {
            NPCController npcController = Instantiate(info.soldierPrefab, enemySpawnList[UnityEngine.Random.Range(0, enemySpawnList.Length)].pathPoint.position, Quaternion.identity).GetComponent<NPCController>();
            npcController.gameObject.SetActive(true);

            allEnemy.Add(npcController);
        }
    }

    #endregion

    /// <summary>
    /// Requires NPCManager.Instance to be set already, since its base arrays size the target
    /// arrays.
    /// </summary>
    void Awake()
    {
        Instance = this;

        allNPC = new List<NPCController>();
        allEnemy = new List<NPCController>();

        targetPlayerBase = new ALife[NPCManager.Instance.playerBases.Length];
        targetEnemyBase = new ALife[NPCManager.Instance.enemyBases.Length];
    }

    void ShuffleEnemyBase()
    {
        // ToList copies the bases, so shuffling never reorders NPCManager's own array.
        List<ALife> result = NPCManager.Instance.enemyBases.ToList();
        result.Shuffle();
        targetEnemyBase = result.ToArray();
    }

    IEnumerator Start()
    {
        ShuffleEnemyBase();


        float timer = 20;

        // Polls once per frame until the party is no longer in progress.
        while (PartyCreator.i.IsPartyInProgress)
        {
            yield return null;
        }

        // Across all four cases, the reward popup is enabled exactly when auto-continue is off.
        // With balance and auto-continue, an ad plays, the timer starts from 5 and the battle ends
        // in a failed return. Without balance but with auto-continue, nothing waits at all.
        bool enableRewardUnitPopup = false;
        if (Advertisement.hasContinueAdditionBalance)
            if (FeatureManager.isAutoContinue)
            {
                yield return StartCoroutine(Advertisement.showVideoAdCR(true));
                yield return new WaitForSeconds(1);
                timer = 5;
            }
            else
            {
                yield return new WaitForSeconds(1);
                enableRewardUnitPopup = true;
            }
        else
            if (!FeatureManager.isAutoContinue)
            {
                yield return new WaitForSeconds(1);
                enableRewardUnitPopup = true;
            }

        // Always lasts 20 seconds after a 1-second delay; the starting value only changes what the
        // local counts down from.
        attackTimerTween = DOTween.To(
            () => timer,
            x => timer = x,
            0,
            20).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
            {
                // With the popup enabled, the battle ends as a return home. Otherwise the meta
                // scene is loaded with the failure key.
                if (enableRewardUnitPopup)
                {
                    if(PlayFabManager.Instance.enableRewardUnitInBattleField)
                        freeUnitPopup.ShowPopup();
                    else
                        freeResources.Instance.ShowPopup();
                    OnHomeReach();
                }
                else
                    BaseManager.Instance.FadeAndLoadScene(SceneLoadType.Additive, SceneNames.MetaScene, konStrings.OnHomeReachFail);
            });

        // Event hooks and the Tick loop start only one second after the timer begins.
        yield return new WaitForSeconds(1);

        if (WaveSystem.Instance != null)
        {
            // Each level change of the waves starts a new countdown on nextLevelIn.
            WaveSystem.Instance.OnLevelChange += AttackTimerEnable;
            WaveSystem.Instance.EnableIdle = true;
        }

        EventsController.OnEnemyTowerFallEvent += OnEnemyTowerFall;
        EventsController.OnPlayerTowerFallEvent += OnPlayerTowerFall;
        EventsController.OnReachHomeEvent += OnHomeReach;

        if (GameManager.Instance == null)
            BaseManager.Instance.enableAutoBackToABM = true;

        // Built from the enemy bases; Tick draws movement targets from its buffer zone.
        aiSpawner = new AISpawner(NPCManager.Instance.enemyBases);

        // A wave dying out sends the next one straight away, in addition to Tick's own empty-wave
        // check.
        AIEvents.OnPlayerSoldierAllDied += StartAttackIn;
        StartCoroutine(Tick());
    }

    #region Enable / Disable

    /// <summary>
    /// Requires PlayerHero.Instance to exist when this object is enabled, which for the first time
    /// is right after Awake.
    /// </summary>
    void OnEnable()
    {
        PlayerHero.Instance.OnRevive += PlayerRevive;
        PlayerHero.Instance.OnTownHallAttack += PlayerAttackTownhall;
        PlayerHero.Instance.OnTownhallFall += PlayerTownhallFall;
    }

    void OnDisable()
    {
        PlayerHero.Instance.OnRevive -= PlayerRevive;
        PlayerHero.Instance.OnTownHallAttack -= PlayerAttackTownhall;
        PlayerHero.Instance.OnTownhallFall -= PlayerTownhallFall;
    }

    // Start subscribes these once, so they are released when the manager goes with its scene.
    void OnDestroy()
    {
        EventsController.OnEnemyTowerFallEvent -= OnEnemyTowerFall;
        EventsController.OnPlayerTowerFallEvent -= OnPlayerTowerFall;
        EventsController.OnReachHomeEvent -= OnHomeReach;
        AIEvents.OnPlayerSoldierAllDied -= StartAttackIn;
    }

    #endregion


    #region Player Hero

    void EnemyAttackTownhall(Transform enemy)
    {
        PlayerHero.Instance.GetHiti(enemy);
    }

    /// <summary>
    /// After revival, the hero is given its own attack point as its only target, with no defend or
    /// exit points.
    /// </summary>
    void PlayerRevive()
    {
        PlayerHero.Instance.GetPathPoint(
            attackPoints: new AttackPoint[]{
                PlayerHero.Instance.attackPoint
            },
            defendSpawnPoints: null,
            exitPoint: null);
    }

    void PlayerTownhallFall()
    {
        // Without a GameManager there are no enemy bases to call their bosses from.
        if (GameManager.Instance == null)
            return;

        foreach (var item in GameManager.Instance.enemyBases)
        {
            item.EnableBoss();
        }
    }

    /// <summary>
    /// Every townhall attack calls StartAttack, but only the first one spawns anything. The hit
    /// lands on the enemy hero on each call.
    /// </summary>
    void PlayerAttackTownhall(Transform player)
    {
        StartAttack();
        EnemyHeroController enemyHero = this.enemyHero;
        if (enemyHero == null)
        {
            CDebug.LogError("EnemyHero is NULL!!");
            return;
        }

        enemyHero.TakeDamage(player);
    }

    #endregion


    /// <summary>
    /// Counts as a win: the hero cheers and the timer is cancelled before the shared home sequence.
    /// </summary>
    void OnEnemyTowerFall()
    {
        GameManager.currentGameState = GameState.Win;
        PlayerHero.Instance._animator.SetTrigger("Cheer");
        // Stops Tick, Start and the battle timer before the end-of-battle sequence runs.
        StopAllCoroutines();
        attackTimerTween.Kill();
        BaseManager.Instance.graphicsFaderHud.FadeOut();

        OnHomeReach();
    }
    /// <summary>
    /// Leaves coroutines running, so Tick keeps going during the home sequence after a player tower
    /// falls.
    /// </summary>
    void OnPlayerTowerFall()
    {
        attackTimerTween.Kill();
        BaseManager.Instance.graphicsFaderHud.FadeOut();

        OnHomeReach();
    }


    /// <summary>
    /// Blocks input and then acts four seconds later: a one-second delay plus a three-second tween.
    /// </summary>
    void OnHomeReach()
    {
        BlockInput.Instance.EnableBlock();

        float timer = 3;

        if (Advertisement.hasContinueAdditionBalance)
            if (FeatureManager.isAutoContinue)
                timer = 5;

        DOTween.To(
            () => timer,
            x => timer = x,
            0,
            3).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
            {
                // Without a PlayFabManager the scene returns to the meta scene as a failure.
                // Otherwise 20 is added to the one-click timer.
                if (PlayFabManager.Instance == null)
                    BaseManager.Instance.FadeAndLoadScene(SceneLoadType.Additive, SceneNames.MetaScene, konStrings.OnHomeReachFail);
                else
                    ATime.Instance.AddToOneClickTimer(20);
            });
    }

    /// <summary>
    /// Counts WaveSystem.nextLevelIn down to zero over the time WaveSystem gives for the previous
    /// stage and the current wave.
    /// </summary>
    void AttackTimerEnable()
    {
        // The setter truncates each value, so the int falls in whole steps. For example, 10 over
        // 10 seconds reads 4, not 4.9, just after the halfway mark.
        DOTween.To(
             () => (float)WaveSystem.Instance.nextLevelIn,
             x => WaveSystem.Instance.nextLevelIn = (int)x,
             0,
             WaveSystem.Instance.GetTimePass(WaveSystem.Instance.stage - 1, WaveSystem.Instance.wave));
    }

    // The next attack: a wave of the player's soldiers, which the waves watch until it is all dead.
    public void StartAttackIn()
    {
        foreach (var info in npcSpawnList)
            AddPlayerSoldiers(info);
        // Registers the wave with WaveSystem so it can tell when all of them are dead.
        WaveSystem.Instance.allAlive.AddRange(allNPC);
    }

    // The player reaching the enemy's base starts the battle once: both sides' soldiers come out,
    // the waves begin and the attack is announced.
    public void StartAttack()
    {
        // Guards against repeat calls, so soldiers spawn and the attack is announced only once.
        if (startAttacking)
            return;
        startAttacking = true;
        StartAttackIn();
        foreach (var info in enemySpawnList)
            AddEnemySoldiers(info);
        // Leaving idle lets Tick send a new wave whenever allAlive empties.
        WaveSystem.Instance.EnableIdle = false;
        EventsController.RaiseSendMsgEvent("", SendMsgType.AttackStarted);
    }
    #region NPC_Movement

    //NPCState state //if you want to replace custom stage

    void MoveNPC(
        Transform pathPoint,
        List<NPCController> myList,
        NPCState state,
        bool overrideAttack
        )
    {
        PathController path = pathPoint.GetComponent<PathController>();

        if (path)
        {
            foreach (var a in myList)
            {
                a.MoveToPoint(path.pathPoints, true, state, overrideAttack);
            }
        }
    }

    #endregion

    void RemoveFromList(List<NPCController> npcList)
    {
        if (npcList.Count <= 0)
        {
            return;
        }

        for (int i = npcList.Count - 1; i >= 0; i--)
        {
            // If only one soldier remains, to make coroutines stop
            if (npcList.Count <= 1)
            {
                return;
            }

            if (!npcList[i] || npcList[i].health <= 0)
            {
                npcList.RemoveAt(i);
            }
        }
    }

    void RemoveDeadNPC()
    {
        // The bool test on a Unity object is also false for destroyed soldiers, so both missing
        // and zero-health entries are dropped.
        allNPC.RemoveAll(x => !x || x.health <= 0);
        allEnemy.RemoveAll(x => !x || x.health <= 0);
    }

    #region NPC Tick

    void AITickForSoldiers(List<NPCController> soldierList, AINeededInfo aiInfo, Transform movePos = null)
    {
        foreach (Transform item in movePos.parent)
        {
            PathController path = item.GetComponent<PathController>();

            if (path)
            {
                bool containsMovePos = false;
                int nullsAfterMovePos = 0;

                foreach (var p in path.pathPoints)
                {
                    if (movePos == p)
                        containsMovePos = true;

                    if (containsMovePos == true && p == null)
                    {
                        nullsAfterMovePos++;
                        break;
                    }
                }

                if (
                    movePos == item ||
                    containsMovePos == true && nullsAfterMovePos <= 0)
                    soldierList[UnityEngine.Random.Range(0, soldierList.Count)].UnitTriggers(aiInfo.UpperHand, movePos);
            }
        }
    }

    #endregion


    /// <summary>
    /// Loops until exitTick is set or coroutines are stopped. Each pass waits, prunes the dead,
    /// steers player soldiers and resolves enemy hits.
    /// </summary>
    IEnumerator Tick()
    {
        yield return new WaitForSeconds(1);

        // Read once, so NPCs added later do not change the tick interval.
        int tickAmount = NPCManager.Instance.allNPC.Length;

        while (true)
        {
            if (exitTick)
                break;

            // The wait is ceil(10 / count) seconds: 4 NPCs give 3 seconds, 20 give 1 second and 1
            // gives 10 seconds.
            yield return new WaitForSeconds(Mathf.CeilToInt(10f / tickAmount));

            #region Remove Dead NPC / Army

            RemoveDeadNPC();

            #endregion

            #region Soldiers

            if (startAttacking)
            {
                if (Advertisement.showExtensionLogs)
                    CDebug.Log($"allnpc = {allNPC.Count}_allenemy = {allEnemy.Count}");

                #region wave

                // Only outside idle does an empty allAlive bring a new player wave.
                if (WaveSystem.Instance.allAlive.Count <= 0)
                {
                    if (!WaveSystem.Instance.EnableIdle)
                    {
                        StartAttackIn();
                    }
                }

                #endregion

                // Iterates a copy so that Remove can run during the loop.
                foreach (var a in allNPC.ToList())
                {
                    if (a.health <= 0)
                        allNPC.Remove(a);

                    // Each soldier gets its own random target inside the spawner's buffer zone.
                    var assignPos = aiSpawner.bufferZone.GetRandomPosition;

                    var oldValue = a.agent.nextPosition;

                    // nextPosition holds the target only while MoveToPoint runs and is then set
                    // back to its earlier value.
                    a.agent.nextPosition = assignPos;

                    a.pathPoints = new()
                    {
                        assignPos
                    };

                    a.MoveToPoint(a.pathPoints);

                    a.agent.nextPosition = oldValue;
                }
            }

            #endregion

            #region Enemy

            // Iterating copies lets dead enemies and dead allies be removed mid-loop.
            foreach (var a in allEnemy.ToList())
            {
                if (a.health <= 0)
                {
                    allEnemy.Remove(a);
                    continue;
                }

                // The break means each enemy damages only the first living ally in the list on each
                // tick.
                foreach (var ally in allNPC.ToList())
                {
                    if (ally.health <= 0)
                    {
                        allNPC.Remove(ally);
                        continue;
                    }

                    ally.TakeDamage(a.transform);
                    break;
                }
            }

            #endregion

            // Adds one frame after each pass, on top of the timed wait.
            yield return null;
        }
    }
}
