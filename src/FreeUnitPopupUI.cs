/*
 * Runs a popup that drops units by parachute, in one of two modes held in upgradeType. In mode 0,
 * OnEnable gives each visible button a random type from offers, and a "Y" answer to the free-offer
 * message makes GiftSoldiers spawn those types. In mode 1, the buttons show the player's saved
 * soldier icons plus one upgrade slot, and a "Y" answer or a reward ad reporting state 1 runs
 * CallReinforcement. The indices dictionary, keyed by button number, carries each choice from
 * OnEnable to the spawning methods. OnDisable clears the per-opening state, removes the message
 * listener and returns the mode to 0. Each spawned unit gets a parachute parented under it and a
 * hook, and some units get a callback that removes them from the soldiers list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

public class FreeUnitPopupUI : IPopup
{
    private const int CoinReward = 400;

    /// <summary>
    /// Instantiated once for each dropped unit, scaled to half size and parented under the spawned
    /// unit.
    /// </summary>
    [SerializeField]
    private GameObject parachutePref;
    /// <summary>
    /// soldierHook is handed to Military, Medic, Bazooka, Flame and Lancer units, and tankHook to
    /// Tank, AntiAir and Nuke, through the callback added to each parachute.
    /// </summary>
    [SerializeField]
    private Hook soldierHook, tankHook;
    /// <summary>
    /// Moved for every drop during a spawning pass and restored after it; see GiftSoldiers.
    /// </summary>
    [SerializeField]
    private Transform spawnPoint;

    /// <summary>
    /// Indices 0 to 7 pair with offers in Awake, and index 9 is the upgrade-slot icon. In mode 1 a
    /// saved icon id n shows icons[n - 1].
    /// </summary>
    [SerializeField]
    private Sprite[] icons;

    /// <summary>
    /// Shown by OnPopupOpen only in mode 0.
    /// </summary>
    [SerializeField]
    private GameObject upgradeAd;
    [SerializeField]
    private TMP_Text noThanks;
    /// <summary>
    /// A button's position in this array is its key in indices.
    /// </summary>
    [SerializeField]
    private GameObject[] buttons;

    [SerializeField]
    private GameObject freeCoinButton;

    private SoldierSpawnInfo[] soldierSpawnInfos;

    /// <summary>	
    /// 0 normal, 1 upgrading unit
    /// </summary>
    private int upgradeType = 0;
    /// <summary>
    /// Built once in Awake. In boogie mode OnEnable removes Bazooka and Flame from it, and because
    /// the list is not rebuilt, they stay removed for later openings.
    /// </summary>
    private List<NPCType> offers;

    /// <summary>
    /// Built once, so it keeps entries for types later removed from offers.
    /// </summary>
    private Dictionary<NPCType, Sprite> iconInfo;
    /// <summary>
    /// The list passed to AddRetreatingSoldiers, edited in place by the removal methods. It must be
    /// set before any parachute removal callback runs.
    /// </summary>
    private List<NPCController> soldiers;

    /// <summary>
    /// Maps a button index to its choice: an NPCType value in mode 0, a saved icon id in mode 1, or
    /// 10 for the upgrade slot. A button with no entry drops nothing.
    /// </summary>
    private Dictionary<int, int> indices = new Dictionary<int, int>();
    /// <summary>
    /// Positions in PlayerData.Save.solidierIcons already used in mode 1, so that other buttons
    /// avoid repeating one.
    /// </summary>
    private List<int> chosen = new List<int>();

    private bool waveStarted;

    public void AddSoldiers(SoldierSpawnInfo[] infos)
    {
        soldierSpawnInfos = infos;
    }

    /// <summary>
    /// Keeps a reference to the caller's list, so removals here also change the caller's list.
    /// </summary>
    public void AddRetreatingSoldiers(List<NPCController> currentList)
    {
        soldiers = currentList;
    }

    /// <summary>
    /// icons needs at least as many entries as offers, or the pairing loop below throws.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // Offers are the free units, in the order of PlayerData.SoliderNames; icons must line up
        // with them index for index.
        offers = new List<NPCType> { NPCType.Military, NPCType.Medic, NPCType.Bazooka, NPCType.Flame, NPCType.Lancer, NPCType.Tank, NPCType.AntiAir, NPCType.Nuke };

        iconInfo = new();

        for (int i = 0; i < offers.Count; i++)
            iconInfo.Add(offers[i], icons[i]);

    }

    /// <summary>
    /// Decides what each button offers for the current mode and starts listening for the free-offer
    /// answer. Everything stored in indices here is read later by GiftSoldiers or
    /// CallReinforcement.
    /// </summary>
    private void OnEnable()
    {
        switch (upgradeType)
        {
            case 0: //Normal call
                // In this mode button 0 is hidden and gets no indices entry, so GiftSoldiers skips
                // it.
                if (GLOBALS.IsBoogie)
                {
                    buttons[0].SetActive(false);

                    // These Remove calls change the field itself. On a later opening the types are
                    // already gone, so Remove returns false and does nothing.
                    offers.Remove(NPCType.Bazooka);
                    offers.Remove(NPCType.Flame);

                    int count = buttons.Length;

                    // Starts at 1 because button 0 is hidden in this branch.
                    for (int i = 1; i < count; i++)
                    {
                        buttons[i].SetActive(true);

                        var mCtrl = buttons[i].GetComponent<VisualFeedback>();

                        // The int Random.Range excludes its upper bound, so rnd is always a valid
                        // index into offers. With 6 offers left, rnd runs from 0 to 5. Nothing
                        // stops two buttons from drawing the same type.
                        var rnd = Random.Range(0, offers.Count);
                        var type = offers[rnd];

                        mCtrl.SetInfo(iconInfo[type]);

                        // Stored as int so that the same dictionary can hold saved icon ids in
                        // mode 1.
                        indices[i] = (int)type;
                    }
                }
                else
                {
                    int count = buttons.Length;

                    for (int i = 0; i < count; i++)
                    {
                        var mCtrl = buttons[i].GetComponent<VisualFeedback>();
                        buttons[i].SetActive(true);

                        var rnd = Random.Range(0, offers.Count);
                        var type = offers[rnd];

                        mCtrl.SetInfo(iconInfo[type]);

                        indices[i] = (int)type;
                    }
                }

                TrackingController.Instance().Track_Game_Need_Soldiers(GLOBALS.Stage, GLOBALS.Stage - 1, GLOBALS.Wave);

                break;
            // rand picks which button becomes the upgrade slot; every other visible button shows a
            // saved soldier icon.
            case 1: //upgrade soldier
                var rand = 0;

                if (GLOBALS.IsBoogie)
                {
                    buttons[2].SetActive(false);

                    // The int range excludes its top, so rand runs from 0 to Length - 2. A draw of
                    // 2 would land on the hidden button, so it is redrawn as 0 or 1. With 4
                    // buttons, rand is 0, 1 or 2, and a 2 becomes 0 or 1.
                    rand = Random.Range(0, buttons.Length - 1);

                    if (rand == 2)
                        rand = Random.Range(0, 2);
                }
                else
                    rand = Random.Range(0, buttons.Length);


                // Every visible button takes one saved position: the button at rand becomes the
                // upgrade slot and the others show the icon at their position.
                for (int i = 0; i < buttons.Length; i++)
                {
                    // The button hidden in this mode stays hidden and gets no unit.
                    if (GLOBALS.IsBoogie && i == 2)
                        continue;

                    // rnd is a position in the saved icon list and iconId is the id stored there.
                    // The list must not be empty, because rnd is used as an index into it.
                    var rnd = Random.Range(0, PlayerData.Save.solidierIcons.Count);
                    var iconId = PlayerData.Save.solidierIcons[rnd];

                    // The upgrade slot still adds its drawn position to chosen, so the other
                    // buttons avoid that position, but it shows icons[9] and not that entry's
                    // icon.
                    if (i == rand)
                    {
                        indices[i] = 10;
                        chosen.Add(rnd);

                        buttons[i].GetComponent<VisualFeedback>().SetInfo(icons[9]);
                        buttons[i].SetActive(true);
                    }
                    else
                    {
                        // Rejection sampling until an unused slot turns up; once every slot is
                        // used, a slot may repeat.
                        while (chosen.Contains(rnd) && chosen.Distinct().Count() < PlayerData.Save.solidierIcons.Count)
                        {
                            rnd = Random.Range(0, PlayerData.Save.solidierIcons.Count);
                            iconId = PlayerData.Save.solidierIcons[rnd];
                        }

                        // The position is recorded even when it repeats, so chosen can hold
                        // duplicates. The loop above therefore compares chosen's distinct count
                        // with the list size. With 3 saved icons and 4 visible buttons, the fourth
                        // button finds all 3 positions used, skips the loop and keeps its first
                        // draw.
                        chosen.Add(rnd);

                        // In this mode indices holds the saved icon id shown, not an NPCType
                        // value; CallReinforcement reads it that way.
                        indices[i] = iconId;

                        // Saved id n shows icons[n - 1], so ids here must be at least 1 and at
                        // most icons.Length.
                        buttons[i].GetComponent<VisualFeedback>().SetInfo(icons[iconId - 1]);
                        buttons[i].SetActive(true);
                    }
                }

                TrackingController.Instance().Track_Upgrade(2, 0);

                break;
            default:
                break;
        }

        // Paired with the removal in OnDisable, so the listener is added while the popup is
        // enabled and removed when it is disabled.
        GLOBALS.AddMessageListionCallback(SendMsgType.SEND_MSG_FREE_OFFER, MsgSendCallback);
    }

    /// <summary>
    /// Only the exact answer "Y" acts. Any other string, or an upgradeType other than 0 or 1, does
    /// nothing, and msgType is not checked.
    /// </summary>
    private void MsgSendCallback(string answer, SendMsgType msgType)
    {
        var isOk = answer == "Y";

        if (isOk)
        {
            switch (upgradeType)
            {
                case 0:
                    GiftSoldiers();
                    break;
                case 1:
                    CallReinforcement();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Clears the per-opening choices so that the next OnEnable starts fresh. In mode 1 it also
    /// destroys the reinforcement icon.
    /// </summary>
    private void OnDisable()
    {
        switch (upgradeType)
        {
            case 0:
                chosen.Clear();
                indices.Clear();
                TrackingController.Instance().Track_Give_Soldiers(GLOBALS.Stage, GLOBALS.Wave, chosen);

                break;
            case 1:
                indices.Clear();
                chosen.Clear();
                TrackingController.Instance().Track_Game_Need_Soldiers(GLOBALS.Stage, GLOBALS.Stage - 1, 20 + GLOBALS.Wave);
                var bc = BuildingControl.Instance();
                var icon = bc.ReinforcementIconBody;
                if (icon != null)
                {
                    bc.DestroyPopIconPrefab(icon);
                    BuildingControl.Instance().ReinforcementIconBody = null;
                }
                // Resetting the mode here makes mode 1 last for a single opening.
                upgradeType = 0;

                break;
            default:
                break;
        }

        GLOBALS.RemoveMessageListionCallback(SendMsgType.SEND_MSG_FREE_OFFER, MsgSendCallback);
    }

    /// <summary>
    /// Removes every soldier whose health is at or below zero, one per pass through RemoveFighter.
    /// Each pass takes one unit out of the list, so the loop ends once none is left; three dead
    /// soldiers take three passes.
    /// </summary>
    private void RemoveSoldiers()
    {
        while (soldiers.Any(x => x.health <= 0))
        {
            RemoveFighter(soldiers.FirstOrDefault(x => x.health <= 0));
        }
    }

    /// <summary>
    /// Takes npc out of soldiers. For a Bazooka or Flame fighter, it also asks every remaining
    /// fighter's FireCtrl to destroy the removed unit's rocket or flame; other types are only
    /// removed.
    /// </summary>
    private void RemoveFighter(NPCController npc)
    {
        soldiers.Remove(npc);

        switch (npc.npcType)
        {
            case NPCType.Bazooka:
                {
                    if (npc is FighterController fC)
                        foreach (var soldier in soldiers)
                        {
                            if (soldier is FighterController f)
                                f.FireCtrl.DestroyBazooka(fC.FireCtrl.Rocket);
                        }
                }
                break;
            case NPCType.Flame:
                {
                    if (npc is FighterController fC)
                        foreach (var soldier in soldiers)
                        {
                            if (soldier is FighterController f)
                                f.FireCtrl.DestroyFlame(fC.FireCtrl.Flame);
                        }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does the same removal as RemoveFighter and also plays the character death sound.
    /// GiftSoldiers passes it to Init for Bazooka and Flame, and CallReinforcement passes it for
    /// Bazooka, Flame, Tank, AntiAir and Nuke.
    /// </summary>
    private void RemoveSoldiers(NPCController npc)
    {
        soldiers.Remove(npc);

        var mGameScene = GameController.Instance();

        mGameScene.TheSFXController.PlayingCharacterDeath();

        switch (npc.npcType)
        {
            case NPCType.Bazooka:
                {
                    if (npc is FighterController fC)
                        foreach (var soldier in soldiers)
                        {
                            if (soldier is FighterController f)
                                f.FireCtrl.DestroyBazooka(fC.FireCtrl.Rocket);
                        }
                }
                break;
            case NPCType.Flame:
                {
                    if (npc is FighterController fC)
                        foreach (var soldier in soldiers)
                        {
                            if (soldier is FighterController f)
                                f.FireCtrl.DestroyFlame(fC.FireCtrl.Flame);
                        }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Removes npc and plays the death sound, with no weapon cleanup. GiftSoldiers passes it to
    /// Init for Tank, AntiAir and Nuke.
    /// </summary>
    private void RemoveTanks(NPCController npc)
    {
        soldiers.Remove(npc);

        var mGameScene = GameController.Instance();

        mGameScene.TheSFXController.PlayingCharacterDeath();
    }


    /// <summary>
    /// Shows the free-unit popup button icon and stores the created icon in ReinforcementIconBody,
    /// the field that the spawning methods and OnDisable destroy and set to null.
    /// </summary>
    [Button("TestFreeUnitPopup")]
    private void ShowFreeUnitPopup()
    {
        var bc = BuildingControl.Instance();
        bc.UpdatePopupButtonIcon(PopupButtonType.FreeUnit, true);

        bc.ReinforcementIconBody = bc.ShowUpgradeIcon(PopupButtonType.FreeUnit, 20 + GLOBALS.Wave);
    }

    /// <summary>
    /// In mode 0 this shows upgradeAd and the bottom ad position. In mode 1 it hides upgradeAd and
    /// leaves the bottom ad as it is.
    /// </summary>
    public override void OnPopupOpen()
    {
        base.OnPopupOpen();

        switch (upgradeType)
        {
            case 0:
                upgradeAd.SetActive(true);

                var p = GameController.Instance().ADController.AdPosition[AdPosition.PopUpBtm];

                p.gameObject.SetActive(true);

                p.Show();
                break;
            case 1:
                upgradeAd.SetActive(false);
                break;
            default:
                break;
        }

        doingEvent = false;
        Debug.Log("FREEUNIT");
    }

    /// <summary>
    /// Shows the reward ad with no completion callback, unlike the default branch of DoUpgrade.
    /// </summary>
    public void OnTakeRewardPressed()
    {
        GameController.Instance().ADController.ShowRewardAd(RewardType.ReinforcementPopUp);
    }

    /// <summary>
    /// Only closes the popup; no spawning method runs from here.
    /// </summary>
    public void OnNoThanksPressed()
    {
        OnPopupClose();
    }

    /// <summary>
    /// Hides the bottom ad position in both modes.
    /// </summary>
    public override void OnPopupClose()
    {
        base.OnPopupClose();

        TrackingController.Instance().Track_AD_Close(25);

        var p = GameController.Instance().ADController.AdPosition[AdPosition.PopUpBtm];

        p.gameObject.SetActive(false);

    }

    /// <summary>
    /// Spawns one unit for each button choice that OnEnable stored in mode 0, each with its own
    /// parachute and hook callback. It then restores the spawn point, records the gift and closes
    /// the popup.
    /// </summary>
    private void GiftSoldiers()
    {
        // Every button is hidden before spawning, whatever its state.
        foreach (var obj in buttons)
            obj.SetActive(false);

        // The shared spawn Transform is moved for each drop and put back after the last.
        var spawnStart = spawnPoint.position;

        for (int i = 0; i < buttons.Length; i++)
        {
            // A button hidden in boogie mode has no offer.
            if (!indices.TryGetValue(i, out var index))
                continue;

            // The upgrade marker belongs to mode 1 and spawns nothing here.
            if (index == 10)
                continue;

            var giftType = (NPCType)index;

            // With a null parent the parachute starts at the scene root until it is parented to
            // its unit below.
            var go = Instantiate(parachutePref, null);

            go.transform.localScale = Vector3.one * 0.5f;

            // This is the shared spawn Transform itself, not a copy, so each drop moves the spawn
            // point for the later drops of this gift.
            var spawnPos = spawnPoint;
            // x is drawn fresh from -1.75 to 2.0, y is kept, and z moves back 2 on each drop.
            // Starting from z = 0, three drops land at z = -2, -4 and -6.
            spawnPos.position = new Vector3(Random.Range(-1.75f, 2.0f),
                                            spawnPoint.position.y,
                                            spawnPoint.position.z - 2f);

            NPCController npc;
            Parachute chute;

            switch (giftType)
            {
                case NPCType.Military:
                    {
                        // Because spawnPos is spawnPoint itself, this spawns at the position just
                        // set.
                        npc = GameController.Instance().SpawnOneSolder(giftType, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        // The parachute becomes a child of the unit, so it moves with the unit.
                        go.transform.parent = npc.transform;

                        // Init gets the unit and its position. Military passes no removal
                        // callback.
                        chute.Init(npc, npc.transform.position);

                        // The callback hands soldierHook to the unit through its
                        // MilitaryController, so the unit must carry that component.
                        chute.AddCallback(soldierHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            Utility.TKDebug.Log("TEST");
                            n.GetComponent<MilitaryController>().SetHookInfo(soldierHook);
                        },
                        null);

                        // Clears the reinforcement icon. After the first drop the field is null,
                        // so later drops skip this block.
                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.Medic:
                    {
                        npc = GameController.Instance().SpawnOneSolder(giftType, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position);

                        chute.AddCallback(soldierHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<MedicController>().SetHookInfo(soldierHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.Bazooka:
                    {
                        npc = GameController.Instance().SpawnOneSolder(NPCType.Bazooka, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        // The third Init argument removes this unit through RemoveSoldiers(npc),
                        // which also has the other fighters destroy its rocket.
                        chute.Init(npc, npc.transform.position, () => RemoveSoldiers(npc));

                        chute.AddCallback(soldierHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<FighterController>().SetHookInfo(soldierHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.Flame:
                    {
                        npc = GameController.Instance().SpawnOneSolder(NPCType.Flame, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position, () => RemoveSoldiers(npc));

                        chute.AddCallback(soldierHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<FighterController>().SetHookInfo(soldierHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.Lancer:
                    {
                        npc = GameController.Instance().SpawnOneSolder(giftType, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position);

                        chute.AddCallback(soldierHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<LancerController>().SetHookInfo(soldierHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.Tank:
                    {
                        // Tank spawns through SpawnTankSolder, hooks to tankHook and removes
                        // itself through RemoveTanks, which does no weapon cleanup.
                        npc = GameController.Instance().SpawnTankSolder(NPCType.Tank, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position, () => RemoveTanks(npc));

                        chute.AddCallback(tankHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<TankController>().SetHookInfo(tankHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.AntiAir:
                    {
                        // An AntiAir offer spawns the Package_AntiAir type, while its hook is set
                        // through T_AAController.
                        npc = GameController.Instance().SpawnTankSolder(NPCType.Package_AntiAir, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position, () => RemoveTanks(npc));

                        chute.AddCallback(tankHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<T_AAController>().SetHookInfo(tankHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.Nuke:
                    {
                        // A Nuke offer spawns the Package_Nuke type, and its hook is set through
                        // T_NukeController.
                        npc = GameController.Instance().SpawnTankSolder(NPCType.Package_Nuke, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position, () => RemoveTanks(npc));

                        chute.AddCallback(tankHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<T_NukeController>().SetHookInfo(tankHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                // In mode 0, indices holds only types taken from offers, and each of those has a
                // case above.
                default:
                    break;
            }

            // The parachute is activated only after Init and its callback are set.
            go.SetActive(true);
        }

        // Puts back the position saved before the loop, undoing the z offsets of the drops.
        spawnPoint.position = spawnStart;

        TrackingController.Instance().Track_Give_Soldiers(GLOBALS.Stage, GLOBALS.Wave, chosen);
        TrackingController.Instance().Track_IAP(IAPItem.NoAD);

        OnPopupClose();
    }

    /// <summary>
    /// Spawns the mode 1 choice. It maps each button's saved icon id to a unit type and resolves
    /// the upgrade slot by rerolling. Each unit then drops by parachute. Finally it advances
    /// pistolitIndex and removes the free-unit icon before closing.
    /// </summary>
    private void CallReinforcement()
    {
        foreach (var obj in buttons)
            obj.SetActive(false);

        // pType is read once before the loop, so a single call uses one pistolit type.
        var pType = PlayerData.Save.pistolitIndex;
        var spawnStart = spawnPoint.position;

        for (int i = 0; i < buttons.Length; i++)
        {
            // A button hidden in boogie mode has no unit.
            if (!indices.TryGetValue(i, out var index))
                continue;

            // Set when icon id 2 resolves through pistolitIndex. It ends the loop after that unit
            // drops.
            var pistolit = false;

            // Kept for any id that the switch below does not list, such as 0 or 9.
            var giftType = NPCType.Military;

            // Indices here are the saved icon ids stored in OnEnable, case 1, and not NPCType
            // values.
            switch (index)
            {
                case 1:
                    {
                        giftType = NPCType.Medic;
                    }
                    break;
                // Id 2 maps through pistolitIndex: 0 to Medic, 1 to Bazooka, 2 to Flame, 3 to
                // Lancer, 4 to Tank, 5 to AntiAir and 6 to Nuke. Any other value matches nothing,
                // which leaves Military with pistolit false.
                case 2:
                    {
                        switch (pType)
                        {
                            case 0:
                                {
                                    giftType = NPCType.Medic;
                                    pistolit = true;
                                }
                                break;
                            case 1:
                                {
                                    giftType = NPCType.Bazooka;
                                    pistolit = true;
                                }
                                break;
                            case 2:
                                {
                                    giftType = NPCType.Flame;
                                    pistolit = true;
                                }
                                break;
                            case 3:
                                {
                                    giftType = NPCType.Lancer;
                                    pistolit = true;
                                }
                                break;
                            case 4:
                                {
                                    giftType = NPCType.Tank;
                                    pistolit = true;
                                }
                                break;
                            case 5:
                                {
                                    giftType = NPCType.AntiAir;
                                    pistolit = true;
                                }
                                break;
                            case 6:
                                {
                                    giftType = NPCType.Nuke;
                                    pistolit = true;
                                }
                                break;
                        }
                    }
                    break;
                case 3:
                    {
                        giftType = NPCType.Bazooka;
                    }
                    break;
                case 4:
                    {
                        giftType = NPCType.Flame;
                    }
                    break;
                case 5:
                    {
                        giftType = NPCType.Lancer;
                    }
                    break;
                case 6:
                    {
                        giftType = NPCType.Tank;
                    }
                    break;
                case 7:
                    {
                        giftType = NPCType.AntiAir;
                    }
                    break;
                case 8:
                    {
                        giftType = NPCType.Nuke;
                    }
                    break;
                // The upgrade slot rerolls among owned units until it finds a type absent from
                // this wave's soldier prefabs; if every owned type is already there, it stops
                // once each has been drawn.
                case 10:
                    {
                        var gmCtrl = GameController.Instance();

                        var spawner = gmCtrl.SoldierSpawnManager;

                        // SoldierPrefabs is indexed by GLOBALS.WaveIndex, so that index must lie
                        // within it.
                        var soldiers = spawner.SoldierPrefabs[GLOBALS.WaveIndex];
                        var drawn = new HashSet<NPCType>();

                        // giftType starts as Military, so if this wave has no Military prefab the
                        // loop never runs and the slot drops Military. Take wave prefabs Military
                        // and Tank with saved ids for Soldier, Tank and Lancer: the draws repeat
                        // until Lancer comes up, because Lancer is the only owned type outside the
                        // wave.
                        while (soldiers.Select(x => x.npcType)
                            .Intersect(new HashSet<NPCType> { giftType }).Any()
                            && drawn.Count < PlayerData.Save.solidierIcons.Distinct().Count())
                        {
                            var rndIndex = Random.Range(0, PlayerData.Save.solidierIcons.Count);
                            // Saved ids are cast directly to SoliderNames, matching the order
                            // noted in Awake.
                            var soldierName = (PlayerData.SoliderNames)PlayerData.Save.solidierIcons[rndIndex];

                            switch (soldierName)
                            {
                                case PlayerData.SoliderNames.Soldier:
                                    {
                                        giftType = NPCType.Military;
                                    }
                                    break;
                                case PlayerData.SoliderNames.Medic:
                                    {
                                        giftType = NPCType.Medic;
                                    }
                                    break;
                                case PlayerData.SoliderNames.Bazooka:
                                    {
                                        giftType = NPCType.Bazooka;
                                    }
                                    break;
                                case PlayerData.SoliderNames.FlameTower:
                                    {
                                        giftType = NPCType.Flame;
                                    }
                                    break;
                                case PlayerData.SoliderNames.Lancer:
                                    {
                                        giftType = NPCType.Lancer;
                                    }
                                    break;
                                case PlayerData.SoliderNames.Tank:
                                    {
                                        giftType = NPCType.Tank;
                                    }
                                    break;
                                case PlayerData.SoliderNames.T_AA:
                                    {
                                        giftType = NPCType.AntiAir;
                                    }
                                    break;
                                case PlayerData.SoliderNames.T_Nuke:
                                    {
                                        giftType = NPCType.Nuke; ;
                                    }
                                    break;
                            }

                            drawn.Add(giftType);
                            Debug.Log($"{soldiers.Count}, {giftType}");
                        }
                    }
                    break;
                default:
                    break;
            }

            var go = Instantiate(parachutePref, null);

            go.transform.localScale = Vector3.one * 0.5f;

            // Same shared spawn point as in GiftSoldiers: each drop moves it 2 further back, until
            // it is put back after the last.
            var spawnPos = spawnPoint;
            spawnPos.position = new Vector3(Random.Range(-1.75f, 2.0f),
                                            spawnPoint.position.y,
                                            spawnPoint.position.z - 2f);

            NPCController npc;
            Parachute chute;

            switch (giftType)
            {
                case NPCType.Bazooka:
                    {
                        npc = GameController.Instance().SpawnOneSolder(NPCType.Bazooka, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position, () => RemoveSoldiers(npc));

                        chute.AddCallback(soldierHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<FighterController>().SetHookInfo(soldierHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.Flame:
                    {
                        npc = GameController.Instance().SpawnOneSolder(NPCType.Flame, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position, () => RemoveSoldiers(npc));

                        chute.AddCallback(soldierHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<FighterController>().SetHookInfo(soldierHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;

                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.Tank:
                    {
                        npc = GameController.Instance().SpawnTankSolder(NPCType.Tank, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        // Here Tank passes RemoveSoldiers and not RemoveTanks as in GiftSoldiers,
                        // so its removal also runs the Bazooka and Flame checks.
                        chute.Init(npc, npc.transform.position, () => RemoveSoldiers(npc));

                        chute.AddCallback(tankHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<TankController>().SetHookInfo(tankHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.AntiAir:
                    {
                        npc = GameController.Instance().SpawnTankSolder(NPCType.Package_AntiAir, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position, () => RemoveSoldiers(npc));

                        chute.AddCallback(tankHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<T_AAController>().SetHookInfo(tankHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                case NPCType.Nuke:
                    {
                        npc = GameController.Instance().SpawnTankSolder(NPCType.Package_Nuke, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position, () => RemoveSoldiers(npc));

                        chute.AddCallback(tankHook.transform,
                        (npc) =>
                        {
                            var n = (NPCController)npc;

                            n.GetComponent<T_NukeController>().SetHookInfo(tankHook);
                        },
                        null);

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
                // Military and Medic land here and get no removal callback. Medic is hooked
                // through MedicController, and other types that reach this branch are hooked
                // through MilitaryController.
                default:
                    {
                        npc = GameController.Instance().SpawnOneSolder(giftType, spawnPoint.position);

                        chute = go.GetComponent<Parachute>();

                        go.transform.parent = npc.transform;

                        chute.Init(npc, npc.transform.position);

                        if (giftType == NPCType.Medic)
                        {
                            chute.AddCallback(soldierHook.transform,
                            (npc) =>
                            {
                                var n = (NPCController)npc;

                                n.GetComponent<MedicController>().SetHookInfo(soldierHook);
                            },
                            null);
                        }
                        else
                        {
                            chute.AddCallback(soldierHook.transform,
                            (npc) =>
                            {
                                var n = (NPCController)npc;

                                n.GetComponent<MilitaryController>().SetHookInfo(soldierHook);
                            },
                            null);
                        }

                        var bc = BuildingControl.Instance();
                        var icon = bc.ReinforcementIconBody;
                        if (icon != null)
                        {
                            bc.DestroyPopIconPrefab(icon);
                            BuildingControl.Instance().ReinforcementIconBody = null;
                        }
                    }
                    break;
            }

            go.SetActive(true);

            // Once a pistolit unit has dropped, the loop stops, so buttons after it drop nothing
            // on this call.
            if (pistolit)
                break;
        }

        spawnPoint.position = spawnStart;

        TrackingController.Instance().Track_IAP(IAPItem.ReinforcementCall);

        // Advanced by one on every call, whether or not an id-2 slot dropped. From 6 it moves to
        // 7, and at 7 the id-2 switch matches nothing.
        PlayerData.Save.pistolitIndex = pType + 1;
        PlayerData.Save.dataChanged = true;

        var bCtrl = BuildingControl.Instance();

        bCtrl.UpdatePopupButtonIcon(PopupButtonType.FreeUnit, false);

        // Destroys the icon here as well, in case no drop cleared it, for example when no button
        // had an entry in indices.
        var icon1 = bCtrl.ReinforcementIconBody;

        if (icon1 != null)
        {
            bCtrl.DestroyPopIconPrefab(icon1);
            BuildingControl.Instance().ReinforcementIconBody = null;
        }

        OnPopupClose();
    }

    /// <summary>
    /// NOTICE_FREE_REINFORCEMENT only shows the reward ad. Every other message type shows it with a
    /// callback that runs CallReinforcement when state is 1 and does nothing otherwise.
    /// </summary>
    public override void DoUpgrade(int index)
    {
        var type = (MsgType)index;

        switch (type)
        {
            case MsgType.NOTICE_FREE_REINFORCEMENT:
                GameController.Instance().ADController.ShowRewardAd(RewardType.ReinforcementPopUp);
                break;
            default:
                GameController.Instance().ADController.ShowRewardAd(RewardType.ReinforcementPopUp,
                (state) =>
                {
                    if (state == 1)
                        CallReinforcement();
                    else
                        return;
                });
                break;
        }
    }
}
