// The one scene, built in code as a scene file would hold it: each object with its real components and the
// serialized fields a scene would set. Blank placeholders (Host.Create) stand where the scene holds art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Custom_Debug_Log.Scripts;
using _Project.Scripts.GamePlay;
using _Project.Scripts.GamePlay.FallenBase;
using _Project.Scripts.Level;
using _Project.Scripts.UI;
using _Project.Scripts.UI.Guide;
using BattleLand;
using Service;
using _Project.Scripts.UI.Reward;
using _Project.Scripts.UI.Upgrade;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the one scene in a single call. The static bullet field is shared between Build, which
/// assigns it, and Unit, which hands it to the NPC guns, so Build must assign it before Battle
/// runs.
/// </summary>
public static class Scene
{
    // The projectile prefab the guns fire.
    private static GameObject bullet;

    /// <summary>
    /// Seeds Unity's random numbers and registers the assets the code loads by path. It then hands
    /// Host.LoadScene a callback that creates every object. Order matters inside the callback
    /// wherever a later step reads an object or field an earlier step made.
    /// </summary>
    public static void Build()
    {
        // Unity's random numbers, seeded so that a run can be repeated.
        UnityEngine.Random.InitState(5);

        // The assets the code loads by path.
        var debugSettings = ScriptableObject.CreateInstance<CustomDebugSettings>();
        // Only showLog is set; every other field of the settings asset keeps the value
        // CreateInstance gives it.
        debugSettings.showLog = true;
        Resources.Register("CustomDebugSettings", debugSettings);
        // The ad service's settings: its extension logs are on, so AIManager logs its counts through CDebug.
        Advertisement.showExtensionLogs = true;
        // Each path gets its own clip instance. 11025 samples at 44100 Hz on one channel make a
        // quarter-second clip.
        Resources.Register("Sounds/Tower/Pistol/Shot", AudioClip.Create("Shot", 11025, 1, 44100, false));
        Resources.Register("Sounds/Tower/SMG/Shot", AudioClip.Create("Shot", 11025, 1, 44100, false));

        // Objects created in this callback without a parent land at the scene root, so their PATH
        // is just their name; children are addressed as parent/child, as in UI/Joystick.
        Host.LoadScene(() =>
        {
            // Prefabs wait under an inactive holder; their clones come out active.
            var prefabs = new GameObject("Prefabs").transform;
            // Because the holder is inactive, everything parented under it is inactive in the
            // hierarchy. That covers the bullet, the rock, the coin and the unit prefabs, which
            // stay out of play while Instantiate makes active copies of them.
            prefabs.gameObject.SetActive(false);
            Host.Create<EventsController>("EventsController");
            Host.Create<PlayFabManager>("PlayFabManager").enableRewardUnitInBattleField = true;
            Host.Create<SceneManager>("SceneManager");
            Host.Create<Popup_Manager>("Popup_Manager");
            Host.Create<SoundSystem>("SoundSystem");
            Host.Create<GameManager>("GameManager");
            // Kept in a variable because its coinFactory receives the coin prefab near the end of
            // the callback.
            var gameMgr = Host.Create<GameMgr>("GameMgr");
            Host.Create<GM>("GM");
            var game = Host.Create<GameController>("GameController");
            // The Ads object is a child of GameController, and both banners are children of Ads,
            // which gives them paths such as GameController/Ads/TopBanner.
            game.ADController = Host.Create<ADController>("Ads", game.transform);
            Host.Create<AdBanner>("TopBanner", game.ADController.transform).position = AdPosition.TopRight;
            Host.Create<AdBanner>("BottomBanner", game.ADController.transform).position = AdPosition.PopUpBtm;
            Host.Create<BuildingControl>("BuildingControl");
            // Unity's Camera.main looks up the camera by this tag.
            Host.Create<Camera>("MainCamera").gameObject.tag = "MainCamera";
            Host.Create<CameraController>("CameraController");
            Host.Create<ShopButtonPoint>("ShopButtonPoint");
            Host.Create<Language>("Language");
            Host.Create<EnemyManager>("EnemyManager");
            // Set writes the private field by reflection. Here LevelManager gets a single level,
            // so the list holds one entry.
            Set(Host.Create<LevelManager>("LevelManager"), "levels", new List<LevelData> { new LevelData { currentLevelPoint = 100, maxLevelPointMultiplier = 3 } });
            var audio = Host.Create<AudioManager>("AudioManager");
            // Each of the three fields gets a one-element array. Its clip is named after the field
            // and lasts half a second (22050 samples at 44100 Hz).
            foreach (var clips in new[] { "axeHitClip", "swordHitClip", "playerDeadClip" })
                Set(audio, clips, new[] { AudioClip.Create(clips, 22050, 1, 44100, false) });
            // 44100 * 120 samples at 44100 Hz make a 120-second clip. bgMusic must already hold an
            // object when this line runs.
            audio.bgMusic.clip = AudioClip.Create("Music", 44100 * 120, 1, 44100, false);
            Host.Create<Store>("Store");
            // Each type gets a GameObject with its own type name, and the component is added by
            // Type rather than through Create. The result then goes through Host.Fill.
            foreach (var manager in new[] { typeof(PartyCreator), typeof(WaveSystem), typeof(BlockInput), typeof(ATime), typeof(Timer), typeof(SpawnAutoGun), typeof(UtilityController) })
                Host.Fill(new GameObject(manager.Name).AddComponent(manager));
            // The mine is set in play (the rock the player touches), not in the scene.
            new GameObject("GameLoopControllerScript").AddComponent<GameLoopControllerScript>();
            // This Hud sits at the root. It is a different object from the HudPanel named Hud
            // under UI, whose path is UI/Hud.
            Host.Create<BaseManager>("BaseManager").graphicsFaderHud = Host.Create<GraphicsFader>("Hud");

            var ui = Host.Create<UIManager>("UI");
            Host.Create<UIVisualFeedBack>("VisualFeedBack", ui.transform);
            var joystick = Host.Create<Joystick>("Joystick", ui.transform);
            // The JoyStickUIController gets the joystick's GameObject, while the player further
            // down gets the Joystick component itself.
            Set(Host.Create<JoyStickUIController>("JoyStickUIController"), "joystick", joystick.gameObject);
            // A building's popup is named after its BaseType: the HUD opens it from the player's zone.
            var blacksmith = Host.Create<BlackSmithPopupUI>("Blacksmith", ui.transform);
            Host.Create<HospitalPopupUI>("Hospital", ui.transform);
            Set(Host.Create<BarrackPopupUI>("BarrackShieldman", ui.transform), "basePrice", 100);
            Host.Create<AutoMinePopupUI>("AutoMiner", ui.transform);
            Host.Create<BaseInfoPopup>("BaseInfo", ui.transform).popupType = PopupType.Base;
            var hud = Host.Create<HudPanel>("Hud", ui.transform);
            // Nested as UI/Hud/CoinView/Coins.
            Host.Create<Resource>("Coins", Host.Create<CoinView>("CoinView", hud.transform).transform);
            var freeUnits = Host.Create<FreeUnitPopupUI>("FreeUnits", ui.transform);
            // The popup's buttons are two children, Button0 and Button1, each carrying a
            // VisualFeedback.
            Set(freeUnits, "buttons", new[] { Host.Create<VisualFeedback>("Button0", freeUnits.transform).gameObject, Host.Create<VisualFeedback>("Button1", freeUnits.transform).gameObject });
            // Eight named sprites, kept in this order. Asset makes each one in memory under its
            // name, with no art behind it.
            Set(freeUnits, "icons", new[] { "Military", "Medic", "Bazooka", "Flame", "Lancer", "Tank", "AntiAir", "Nuke" }.Select(Asset<Sprite>).ToArray());
            Host.Create<freeResources>("FreeResources", ui.transform);
            var upgradeAd = Host.Create<UpgradeAd>("UpgradeAd", ui.transform);
            var reward = Host.Create<RewardCoinPopup>("RewardCoins", ui.transform);
            reward.popupType = PopupType.REWARD_COIN;
            // The reward wheel sits under the RewardCoins popup. The arrow and the four tiles are
            // children of the wheel, and each of them has a BoxCollider.
            var wheel = Host.Create<RewardMultiplierManager>("Wheel", reward.transform);
            var arrow = Host.Create<RewardMultiplierSelector>("Arrow", wheel.transform);
            arrow.gameObject.AddComponent<BoxCollider>();
            var tiles = Enumerable.Range(0, 4).Select(i => Host.Create<RewardMultiplierItemManager>("Tile" + i, wheel.transform)).ToList();
            tiles.ForEach(t => t.gameObject.AddComponent<BoxCollider>());
            Set(wheel, "rewardMultiplierItems", tiles);
            // The multiplier at index i is i + 2, so the values run 2, 3, 4, 5 in the same order
            // as Tile0 to Tile3.
            Set(wheel, "multiplierValues", tiles.Select((t, i) => new MultiplierItem { multiplierValue = i + 2, multiplierColor = Color.white }).ToList());
            Set(wheel, "arrowSelector", arrow.gameObject);
            Set(wheel, "arrowMoveDuration", 1f);
            // Reads whatever the arrow's arrowTransform field holds at this moment, so the wheel
            // and the arrow share that one RectTransform. The field has to be filled by the time
            // Create returns.
            Set(wheel, "selectorTransform", Get<RectTransform>(arrow, "arrowTransform"));
            // The wheel and the arrow point at each other, and the reward popup holds both of them
            // plus the shared UpgradeAd.
            Set(arrow, "rewardMultiplierManager", wheel);
            Set(reward, "upgradeAd", upgradeAd);
            Set(reward, "rewardMultiplierManager", wheel);
            Set(reward, "rewardMultiplierSelector", arrow);
            var shop = Host.Create<ShopUI>("Shop", ui.transform);
            shop.popupType = PopupType.SHOP;
            // Two Boost images under UI/Shop. The next line adds a Button to each, so `click
            // UI/Shop/Boost0` finds it; its targetGraphic is a child Image named Frame.
            var boosts = Enumerable.Range(0, 2).Select(i => Host.Create<Image>("Boost" + i, shop.transform)).ToArray();
            Set(shop, "buttons", boosts.Select(b => { var button = b.gameObject.AddComponent<Button>(); button.targetGraphic = Host.Create<Image>("Frame", b.transform); return button; }).ToArray());
            // These two objects are created without a parent, so they sit at the scene root rather
            // than under Shop.
            Set(shop, "buySkins", new[] { new GameObject("Buy0"), new GameObject("Buy1") });
            Set(shop, "icons", new[] { Asset<Sprite>("Boost0"), Asset<Sprite>("Boost1") });
            var skins = Host.Create<SkinSelectPopup>("Skins", ui.transform);
            Set(skins, "shop", shop);
            Set(skins, "buttons", Enumerable.Range(0, 3).Select(i =>
            {
                // For each of the three indices this makes a Skin button carrying a Price text
                // that reads VIDEO and an Icon image. The matching SkinOption renderer becomes a
                // sibling under Skins, not a child of the button.
                var button = Host.Create<Button>("Skin" + i, skins.transform);
                Host.Create<Text>("Price", button.transform).text = "VIDEO";
                Host.Create<Image>("Icon", button.transform);
                Host.Create<MeshRenderer>("SkinOption " + i, skins.transform).material = Asset<Material>("Skin" + i);
                return button;
            }).ToArray());
            // This renderer gets no material here.
            Host.Create<MeshRenderer>("Player_Skin", skins.transform);
            Set(Host.Create<PurchaseConfirmationPopup>("PurchaseConfirmation", ui.transform), "skinSelectPopup", skins);
            var rebuild = Host.Create<RebuildBasePopup>("Rebuild", ui.transform);
            rebuild.popupType = PopupType.REBUILD;
            Set(rebuild, "upgradeAd", upgradeAd);
            // The settings button and, in the panel, the music and sound toggles and the privacy button.
            var settings = Host.Create<SettingsUI>("Settings", ui.transform);
            var settingsButton = Host.Create<Button>("SettingsButton", ui.transform);
            // The listener passes the settings button itself, so `click UI/SettingsButton` calls
            // ToggleSettings with that button.
            settingsButton.onClick.AddListener(() => settings.ToggleSettings(settingsButton));
            foreach (var type in new[] { ToggleType.IsMusic, ToggleType.IsSound })
            {
                // Built with its Button, Image and Animation already present before ToggleButton
                // is added. It is named after the enum value, which gives paths
                // UI/Settings/IsMusic and UI/Settings/IsSound.
                var toggle = new GameObject(type.ToString(), typeof(Button), typeof(Image), typeof(Animation)).AddComponent<ToggleButton>();
                toggle.transform.SetParent(settings.transform, false);
                toggle.toggleType = type;
                // The button and toggleType are set before Host.Fill runs on the toggle.
                toggle.button = toggle.GetComponent<Button>();
                Host.Fill(toggle);
            }
            Host.Create<Button>("PrivacyButton", settings.transform).onClick.AddListener(settings.OpenPrivacy);
            // The private count field is set to 1.
            Set(Host.Create<Rate>("Rate", ui.transform), "m_AfterNumOfLevelShowRateUs", 1);
            Set(Host.Create<GDPRService>("GDPRService"), "privacyPolicyUI", Host.Create<PrivacyPolicyUI>("Privacy", ui.transform));
            Host.Create<HapticManager>("HapticManager");
            // Has no agent, so it turns at the fixed 30 degrees a second. Its world position is
            // (8, 0, -8).
            Spinner("Windmill", null, null).transform.position = new Vector3(8f, 0f, -8f);
            // The loader and its turning icon.
            Host.Create<ZRotation>("Icon", Host.Create<LoaderService>("Loader", ui.transform).loader.transform);

            // Popups wait closed until something opens them; the reward and rebuild popups stay active to hear the reach
            // home and the bases' falls while closed.
            foreach (var popup in ui.GetComponentsInChildren<IPopup>(true))
                popup.gameObject.SetActive(popup == reward || popup == rebuild);

            // The player is one root object named Player. The movement, life, weapon, hero and
            // collider components all sit on this same body.
            var player = Host.Create<PlayerController>("Player");
            Set(player, "joystick", joystick);
            var body = player.gameObject;
            body.tag = BattleLand.Tag.Player;
            // The HUD's player field receives the Player component added here.
            Set(hud, "player", body.AddComponent<Player>());
            body.AddComponent<PlayerLife>().maxHealth = 100;
            body.AddComponent<JoystickMovement>();
            body.AddComponent<NavMeshAgent>();
            body.AddComponent<BoxCollider>();
            var weapon = body.AddComponent<PlayerWeaponController>();
            Host.Fill(weapon);
            // Set after Host.Fill, so the weapon ends up sharing the PlayerController's animator.
            weapon.animator = player.animator;
            var front = Host.Create<FrontCollider>("Front", player.transform);
            front.gameObject.AddComponent<BoxCollider>();
            Set(weapon, "frontCollider", front);
            // The player's stack starts full. Its three Brick objects are created at the scene
            // root, and index 3 equals the number of bricks.
            var stack = Host.Create<PlayerRockDepositor>("RockStack", player.transform);
            Set(stack, "bricks", new[] { new GameObject("Brick"), new GameObject("Brick"), new GameObject("Brick") });
            Set(stack, "index", 3);
            Set(stack, "size", new Vector3(0.5f, 0.3f, 0f));
            stack.gameObject.AddComponent<BoxCollider>();
            Set(weapon, "rockDepositor", stack);
            Set(player, "uIHealth", Host.Create<UIHealth>("Health", player.transform));
            var customization = Host.Create<AnimationEvents>("PlayerCustomizationParent", player.transform);
            var hips = new GameObject("Hips").transform;
            hips.SetParent(customization.transform, false);
            new GameObject("TeleportTransform_IOsMatBased (1)").transform.SetParent(hips, false);
            // The teleport object is the only child of Hips, so index 0 is that object, and it
            // starts hidden.
            hips.GetChild(0).gameObject.SetActive(false);
            var hero = body.AddComponent<PlayerHero>();
            Host.Fill(hero);
            // The hero shares the same animator as the controller and the weapon.
            hero._animator = player.animator;
            shop.PlayerHero = hero;
            // The hero's skins: one model each, with its animator and hands.
            var model = Host.Create<SkinSelector>("Model", player.transform);
            Set(hero, "skinSelector", model);
            // The model's PlayerSkin draws through a MeshRenderer added to the model itself.
            Set(model.gameObject.AddComponent<PlayerSkin>(), "renderers", new Renderer[] { model.gameObject.AddComponent<MeshRenderer>() });
            Set(model, "playerController", player);
            Set(model, "playerWeaponController", weapon);
            // Each mirror's object is named after a field of SkinSelector. The loop below uses
            // that name as the field name, so the strings must match those fields exactly.
            var mirrors = new[] { "gunPointMirror", "jackHammerMirror", "armorMirrorPoint" }.Select(m => Host.Create<MirrorTransform>(m, model.transform)).ToArray();
            foreach (var mirror in mirrors)
                Set(model, mirror.name, mirror);
            // There are three skins and only Skin0 starts active. For skin i the scale factor is 1
            // + 0.1i and the hand offset is 0.1i on x, so Skin2 gives 1.2 and (0.2, 0, 0).
            Set(model, "skinInfos", Enumerable.Range(0, 3).Select(i =>
            {
                var skin = Host.Create<SkinChanger>("Skin" + i, model.transform);
                skin.animator = skin.gameObject.AddComponent<Animator>();
                Set(skin, "gunPoint", mirrors[0]);
                Set(skin, "jackHammer", mirrors[1]);
                skin.gameObject.SetActive(i == 0);
                var look = ScriptableObject.CreateInstance<SkinMaterial>();
                look.material = Asset<Material>("Skin" + i);
                look.ModelFeature = new ModelFeature { Level = i, HandPos = new Vector3(0.1f * i, 0f, 0f), ArmorXPos = 0.1f * i };
                return new SkinInfo { animator = skin.animator, ModelDimension = Vector3.one * (1f + 0.1f * i), SkinMat = look };
            }).ToArray());
            // The shared projectile prefab, with a Rigidbody, a BoxCollider and a Projectile,
            // parked under the inactive holder. It must exist before Battle, because Unit hands it
            // to every NPC shotgun and pistol it builds.
            bullet = new GameObject("Bullet", typeof(Rigidbody), typeof(BoxCollider));
            bullet.AddComponent<Projectile>();
            bullet.transform.SetParent(prefabs, false);
            // The player's pistol fires through an Automatic action at speed 10 with base damage
            // 5. The pistol's own currentDamage is 10, and the weapon holds this pistol as its
            // only gun.
            var shot = ScriptableObject.CreateInstance<Automatic>();
            Set(shot, "bulletPref", bullet);
            Set(shot, "speed", 10f);
            Set(shot, "baseDamage", 5f);
            var pistol = Host.Create<Pistol>("Pistol", player.transform);
            pistol.currentDamage = 10f;
            Set(pistol, "gunAction", shot);
            Set(weapon, "guns", new BaseGun[] { pistol });

            var towns = Host.Create<NPCManager>("NPCManager");
            // The main base: its town hall, with a health-bar slot per base index; the player builds it out with a rock.
            var hallBase = new GameObject("TownHall", typeof(BoxCollider), typeof(SphereCollider)) { layer = Layer.Player };
            hallBase.AddComponent<BaseController>().BaseInfos = new[] { new BaseInfo { IsEnable = true } };
            var hall = hallBase.AddComponent<PlayerTownHall>();
            Host.Fill(hall);
            hall.brokenParts.gameObject.SetActive(false);
            // Makes one Slot per value of BaseType; the loop variable is only there to count.
            foreach (var type in Enum.GetValues<BaseType>())
                Host.Create<UIHealth>("Slot", hall.healthBar.transform);
            // The Piece with its Rigidbody sits under brokenParts, which was hidden just above.
            new GameObject("Piece", typeof(Rigidbody)).transform.SetParent(hall.brokenParts);
            Host.Create<MinerController>("Miner", hallBase.transform).gameObject.AddComponent<NavMeshAgent>();
            hallBase.AddComponent<PopupInfo>().desc = "The main base: its cannon guards the way home.";
            // A building space: the hospital, not built yet.
            var site = Host.Create<ObjectLife>("HospitalSite");
            // The site's WBaseType and its BaseController's BaseIndex both hold the Hospital enum
            // value as an int. The site stands at (-6, 0, -5 + 1) = (-6, 0, -4).
            site.WBaseType = (int)BaseType.Hospital;
            site.transform.position = new Vector3(-6f, 0f, -4f);
            site.gameObject.AddComponent<SphereCollider>();
            site.gameObject.AddComponent<PopupInfo>().desc = "Heals the soldiers.";
            site.gameObject.AddComponent<BaseController>().BaseIndex = (int)BaseType.Hospital;
            // Two watch towers; a marker over each counts it for the rebuild, which puts their walls back.
            foreach (var (name, x) in new[] { ("WatchTower", -5f), ("WatchTower2", 5f) })
            {
                var tower = Host.Create<PlayerTower>(name);
                tower.transform.position = new Vector3(x, 0f, -5f);
                tower.gameObject.layer = Layer.Player;
                tower.gameObject.AddComponent<BoxCollider>();
                var walls = new GameObject("Walls");
                walls.transform.SetParent(tower.transform, false);
                var towerBase = tower.gameObject.AddComponent<BaseController>();
                towerBase.BaseIndex = (int)BaseType.WatchTower;
                towerBase.BaseLevel = 1;
                Set(towerBase, "obstacles", new[] { walls });
                Set(Host.Create<FallenBaseUI>(name + "Marker", ui.transform), "fallenBase", walls);
            }
            Host.Create<Factory>("Factory");
            // Only the town hall is listed as a player base; the towers are not.
            towns.playerBases = new ALife[] { hall };
            // Moved after its children were built. Because they were parented with local
            // positions, they move along with it.
            hallBase.transform.position = new Vector3(0f, 0f, -10f);
            // The player's base around the town hall: reaching it is the reach home.
            game.PlayerBase = Host.Create<PlayerBase>("PlayerBase");
            game.PlayerBase.transform.position = new Vector3(0f, 0f, -8f);
            game.PlayerBase.gameObject.AddComponent<BoxCollider>();
            // The PlayerBase's cannon field must already hold an object; it starts switched off.
            // The base itself sits at (0, 0, -8) with a BoxCollider.
            Get<GameObject>(game.PlayerBase, "cannon").SetActive(false);
            game.BaseSpacesController = Host.Create<BaseSpacesController>("BaseSpaces", game.PlayerBase.transform);
            body.layer = Layer.Player;
            body.GetComponent<PlayerLife>().Attributes.AttackPower = 10;

            // Rocks are on layer 11, the layer the player's weapon mines.
            var rock = Host.Create<RockController>("Rock", prefabs);
            rock.gameObject.layer = 11;
            rock.gameObject.AddComponent<MeshCollider>();
            rock.gameObject.AddComponent<MeshRenderer>();
            Host.Create<RockSpawner>("RockSpawner").prefab = rock.gameObject;
            Object.Instantiate(rock.gameObject, new Vector3(0f, 0f, 4f), Quaternion.identity).name = "Rock";
            var stacker = Host.Create<RockStacker>("RockStacker");
            // The stacker's three bricks are created at the root, like the player's.
            Set(stacker, "bricks", new[] { new GameObject("Brick"), new GameObject("Brick"), new GameObject("Brick") });
            Set(stacker, "stackSize", new Vector3(0.5f, 0.3f, 0f));
            Host.Create<ItemController>("ItemController");
            Host.Create<UpgradeHandler>("UpgradeHandler").autoTurret.timeToCompleteTurret = 10;
            // One sample at a frequency of 2 gives a half-second clip.
            Set(Host.Create<ResourceManager>("ResourceManager"), "woodClips", new[] { AudioClip.Create("wood", 1, 1, 2, false) });
            // CurrentCamera is a separate Camera object, not the MainCamera tagged earlier.
            Host.Create<CameraManager>("CameraManager").CurrentCamera = Host.Create<Camera>("Camera");
            // The pooled brick is tagged Brick and starts inactive, so only its pooled copies
            // appear in play. The MiniBrick pool's prefab is a bare, active root object.
            var brick = new GameObject("Brick") { tag = "Brick" };
            brick.AddComponent<ScriptableObjects.Brick>();
            brick.AddComponent<BoxCollider>();
            brick.SetActive(false);
            Set(Host.Create<PoolManager>("PoolManager"), "pools", new List<PoolManager.Pool>
            {
                new PoolManager.Pool { type = ItemType.Brick, prefab = brick },
                new PoolManager.Pool { type = ItemType.MiniBrick, prefab = new GameObject("MiniBrick") }
            });
            var miner = Host.Create<AutoMiner>("AutoMiner");
            miner.gameObject.AddComponent<BoxCollider>();
            // The miner makes bricks at a rate of 5 and holds at most 30.
            miner.brickCreateRate = 5;
            miner.autoMinerCapacity = 30;
            var trolley = new GameObject("Trolley").transform;
            trolley.SetParent(new GameObject("Track").transform);
            Set(miner, "trolley", trolley);
            // Slots puts 3 active slots under the trolley and 30 inactive ones under the miner.
            // The store slot count matches autoMinerCapacity.
            Set(miner, "trolleyBricksRoot", Slots(trolley, 3, true));
            Set(miner, "storeBricksRoot", Slots(miner.transform, 30, false));
            // Runs after bullet, freeUnits and game exist, and before the next lines, because the
            // chest below finds the EnemyBase object that Battle creates.
            Battle(prefabs, towns, freeUnits, game);
            var tutorial = Host.Create<TutorialManager>("TutorialManager");
            // Each marker is a ReturnHomeMarker under UI named after the tutorial field it fills.
            foreach (var marker in new[] { "returnHomeMarker", "enemyBaseMarker", "tutorialMarker", "chestMarker" })
                Set(tutorial, marker, Marker(marker, ui.transform));
            Set(tutorial, "marketUI", Host.Create<MarketPopupUI>("Market", ui.transform));
            Set(tutorial, "blacksmithUI", blacksmith);

            // The win chest at the enemy base, shown when the enemy town hall falls; its coin flies to the HUD.
            var chest = Host.Create<WinChest>("Chest", Host.Find("EnemyBase").transform);
            chest.transform.localPosition = new Vector3(5f, 0f, 5f);
            Host.Create<AnimationEvents>("Model", chest.transform);
            Set(chest, "chestMarker", Get<ReturnHomeMarker>(tutorial, "chestMarker"));
            chest.gameObject.SetActive(false);
            Set(tutorial, "chestTarget", chest.transform);
            Set(Host.Create<WayPointMgr>("WayPointMgr"), "player", player.transform);
            Host.Create<CoinMgr>("CoinMgr");
            // The coin prefab sits under the inactive holder, and its target is the HUD. The
            // GameMgr's coinFactory gets it as its melonCoinPrefab.
            var coin = Host.Create<MelonCoin>("Coin", prefabs);
            Set(coin, "target", hud.transform);
            Set(gameMgr.coinFactory, "melonCoinPrefab", coin);
            foreach (var type in new[] { BaseType.Blacksmith, BaseType.Hospital, BaseType.BarrackShieldman, BaseType.AutoMiner })
            {
                // Each zone is a root object named from the enum's text, for example
                // BlacksmithZone, and carries its own BoxCollider.
                var zone = Host.Create<BaseUpgradePopup>(type + "Zone");
                zone.baseType = type;
                zone.gameObject.AddComponent<BoxCollider>();
            }
        });
    }

    // The enemy's base 30 ahead: the area whose entry starts the battle, its town hall (the enemy hero), a defender of
    // every unit kind, and the soldiers both sides send out when the battle starts.
    private static void Battle(Transform prefabs, NPCManager towns, FreeUnitPopupUI freeUnits, GameController game)
    {
        // The particle prefab the ParticleManager uses, parked under the inactive holder with its
        // StickyParticle and FadeParticle.
        var shot = new GameObject("Shot", typeof(ParticleSystem), typeof(StickyParticle), typeof(FadeParticle));
        shot.transform.SetParent(prefabs, false);
        Set(Host.Create<ParticleManager>("ParticleManager"), "particlePrefabs", new[] { shot });

        // The battle area sits at (0, 0, 30). Its BoxCollider is the one the `enter` event needs.
        var area = Host.Create<TriggerBaseAttackEvent>("EnemyBase");
        area.transform.position = new Vector3(0f, 0f, 30f);
        area.gameObject.AddComponent<BoxCollider>();
        Set(area, "attackLayer", Layer.Player);
        // With no attack type, Unit returns before adding weapons, a zone or a visual. This town
        // hall's life is a PlayerTower on the enemy side; local (0, 0, 10) puts it at world z 40.
        var townHall = Unit("TownHall", area.transform, true, NPCType.Shieldman, null, typeof(PlayerTower));
        townHall.transform.localPosition = new Vector3(0f, 0f, 10f);
        townHall.gameObject.AddComponent<BaseController>().BaseLevel = 1;
        towns.enemyBases = new[] { townHall.GetComponent<ALife>() };

        // Eleven defenders, each an NPC type paired with its attack component and its life
        // component.
        var kinds = new[]
        {
            (NPCType.Sniper, typeof(RifleManAttack), typeof(NPCLife)), (NPCType.Shieldman, typeof(ShieldManAttack), typeof(NPCLife)),
            (NPCType.Shotgun, typeof(ShotgunAttack), typeof(NPCLife)), (NPCType.Spy, typeof(SpyAttack), typeof(NPCLife)),
            (NPCType.Rambo, typeof(RamboAttack), typeof(NPCLife)), (NPCType.Tank, typeof(TankAttack), typeof(NPCLife)),
            (NPCType.Jeep, typeof(JeepAttack), typeof(NPCLife)), (NPCType.MammothTank, typeof(MammothTankAttack), typeof(MammothTank)),
            (NPCType.MissileTruck, typeof(MissileTruckAttack), typeof(MissileTruck)), (NPCType.Fighter, typeof(FighterAttack), typeof(NPCLife)),
            (NPCType.Helicopter, typeof(HelicopterAttack), typeof(NPCLife)),
        };
        // Defender i stands at local x = 3i - 15, so index 0 is at -15 and index 10 at 15. Their
        // local z of 5 is world z 35.
        for (var i = 0; i < kinds.Length; i++)
            Unit(kinds[i].Item1.ToString(), area.transform, true, kinds[i].Item1, kinds[i].Item2, kinds[i].Item3).transform.localPosition = new Vector3(3f * i - 15f, 0f, 5f);

        var ai = Host.Create<AIManager>("AIManager");
        // The enemy hero component goes onto the enemy town hall's object.
        ai.enemyHero = townHall.gameObject.AddComponent<EnemyHeroController>();
        var ours = Host.Create<SoldierSpawnInfo>("OurSoldiers", ai.transform);
        // Our soldiers spawn at z 20, between the player's base and the enemy area. The enemy
        // spawn point at z 45 lies beyond the enemy town hall at z 40.
        ours.spawnPoint.position = new Vector3(0f, 0f, 20f);
        ours.prefab = Unit("Soldier", prefabs, false, NPCType.Sniper, typeof(RifleManAttack)).gameObject;
        // Its wheel turns with its walking speed.
        Spinner("Wheel", ours.prefab.transform, ours.prefab.GetComponent<NavMeshAgent>());
        var theirs = Host.Create<SoldierSpawnInfo>("EnemySoldiers", ai.transform);
        theirs.spawnPoint.position = new Vector3(0f, 0f, 45f);
        theirs.prefab = Unit("Raider", prefabs, true, NPCType.Sniper, typeof(RifleManAttack)).gameObject;
        Set(ai, "npcSpawnList", new[] { ours });
        Set(ai, "enemySpawnList", new[] { theirs });
        Set(ai, "freeUnitPopup", freeUnits);

        // What the free-unit popup drops: the units by kind, their parachute, where they fall from and land.
        Set(game, "soldierPrefabs", new[] { (NPCType.Military, typeof(MilitaryController)), (NPCType.Medic, typeof(MedicController)), (NPCType.Bazooka, typeof(FighterController)), (NPCType.Flame, typeof(FighterController)), (NPCType.Lancer, typeof(LancerController)) }
            .Select(k => Unit(k.Item1.ToString(), prefabs, false, k.Item1, null, null, k.Item2)).ToList());
        Set(game, "tankPrefabs", new[] { (NPCType.Tank, typeof(TankController)), (NPCType.Package_AntiAir, typeof(T_AAController)), (NPCType.Package_Nuke, typeof(T_NukeController)) }
            .Select(k => Unit(k.Item1.ToString(), prefabs, false, k.Item1, null, null, k.Item2)).ToList());
        var chute = Host.Create<Parachute>("Parachute", prefabs);
        // The webBreak particle's object gets an AutoDestroyObject that starts disabled, and the
        // object itself starts hidden.
        var web = Get<ParticleSystem>(chute, "webBreak").gameObject;
        web.AddComponent<AutoDestroyObject>().enabled = false;
        web.SetActive(false);
        Set(freeUnits, "parachutePref", chute.gameObject);
        Set(freeUnits, "soldierHook", Host.Create<Hook>("SoldierHook"));
        Set(freeUnits, "tankHook", Host.Create<Hook>("TankHook"));
        // The soldier hook sits at (-3, 0, 15) and the tank hook at (3, 0, 15). The free-unit
        // spawn point is 20 units straight above the middle of them.
        Host.Find("SoldierHook").transform.position = new Vector3(-3f, 0f, 15f);
        Host.Find("TankHook").transform.position = new Vector3(3f, 0f, 15f);
        Get<Transform>(freeUnits, "spawnPoint").position = new Vector3(0f, 20f, 15f);
    }

    // A unit of one side: its life, agent, collider, tag and layer, its attack with the weapon that attack holds, the
    // child zone whose trigger hands the attack its target, and its ragdoll. Area damage hits the other side's layer.
    private static NPCController Unit(string name, Transform parent, bool enemy, NPCType type, Type attackType, Type lifeType = null, Type controllerType = null)
    {
        // The unit's root carries a BoxCollider and a NavMeshAgent. Its tag, layer and life team
        // all follow the enemy flag.
        var go = new GameObject(name, typeof(BoxCollider), typeof(NavMeshAgent));
        go.transform.SetParent(parent, false);
        go.tag = enemy ? Tag.Enemy : Tag.Player;
        go.layer = enemy ? Layer.Enemy : Layer.Player;
        // The life type must derive from ALife and the controller type from NPCController.
        // Otherwise the casts throw InvalidCastException.
        var life = (ALife)go.AddComponent(lifeType ?? typeof(NPCLife));
        life.team = enemy ? ALife.Team.Bad : ALife.Team.Good;
        life.Attributes.AttackPower = 10;
        Host.Fill(life);
        var npc = (NPCController)go.AddComponent(controllerType ?? typeof(NPCController));
        npc.npcType = type;
        Host.Fill(npc);
        var ragdoll = Host.Create<Ragdoll>("Ragdoll", go.transform);
        ragdoll.gameObject.AddComponent<Animator>();
        // The Limb goes under the Transform held in the Ragdoll's root field.
        new GameObject("Limb", typeof(Rigidbody)).transform.SetParent(Get<Transform>(ragdoll, "root"), false);
        // Units without an attack get no weapons, no visual and no trigger zone.
        if (attackType == null)
            return npc;
        var attack = go.AddComponent(attackType);
        Host.Fill(attack);
        foreach (var (field, gun) in new[] { ("rifle", typeof(Rifle)), ("pistol", typeof(Pistol)), ("shotgun", typeof(Shotgun)), ("miniGun", typeof(AutoGun)), ("gatlingGun", typeof(GatlingGun)) })
        {
            // Only names the attack type declares as non-public instance fields are found. A
            // public field of the same name would be skipped.
            if (attackType.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null)
                continue;
            // The weapon is a child named after the field, filled by Host.Fill and assigned into
            // that field of the attack.
            var weapon = new GameObject(field).AddComponent(gun);
            weapon.transform.SetParent(go.transform, false);
            Host.Fill(weapon);
            Set(attack, field, weapon);
            if (weapon is Shotgun)
            {
                // A shotgun fires 3 pellets of the shared bullet at speed 10, with base damage 5
                // each.
                var pellets = ScriptableObject.CreateInstance<MultiPellet>();
                Set(pellets, "bulletPref", bullet);
                Set(pellets, "speed", 10f);
                Set(pellets, "baseDamage", 5f);
                Set(pellets, "pelletCount", 3);
                Set(weapon, "fireShotgun", pellets);
            }
            // A gun's action fires its bullets at the other side.
            if (weapon is Pistol)
            {
                var shot = ScriptableObject.CreateInstance<Automatic>();
                Set(shot, "bulletPref", bullet);
                Set(shot, "speed", 10f);
                Set(shot, "baseDamage", 5f);
                Set(weapon, "gunAction", shot);
                // Bullets take the shooter's own layer and aim at the other side. An enemy's
                // pistol fires from the Enemy layer at the Player layer and the Player tag.
                Set(weapon, "bulletLayer", go.layer);
                Set(weapon, "attackLayer", enemy ? Layer.Player : Layer.Enemy);
                Set(weapon, "attackTag", enemy ? Tag.Player : Tag.Enemy);
            }
        }
        // Each value is set only where the field exists, because ?. skips a missing field. The
        // boxed value's type must match the field's type: 4f fits a float field and 40 an int
        // field.
        foreach (var (field, value) in new (string, object)[] { ("damageRadius", 4f), ("maxDamage", 40) })
            attackType.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(attack, value);
        if (attackType.GetField("explosion", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(attack) is ParticleSystem blast)
        {
            // The main module is a struct, but Unity's module setters write through to the
            // particle system, so editing the copy changes the system's duration.
            var main = blast.main;
            main.duration = 0.5f;
        }
        // The tank's cannon is put on the other side's layer.
        if (attackType.GetField("tankCanon", BindingFlags.Instance | BindingFlags.NonPublic) != null)
            Get<Transform>(attack, "tankCanon").gameObject.layer = enemy ? Layer.Player : Layer.Enemy;
        // Reached by every unit that has an attack, so every such attack type must hold a
        // GameObject in its visual field.
        Host.Fill(Get<GameObject>(attack, "visual").AddComponent<ALifeVisual>());
        // The trigger zone is a child at the unit's origin, with a SphereCollider and a
        // SendTriggerEventUpward3D.
        var zone = new GameObject("Zone", typeof(SphereCollider), typeof(SendTriggerEventUpward3D));
        zone.transform.SetParent(go.transform, false);
        return npc;
    }

    // A Spinner turning its blades about up at 30 degrees a second, times the agent's speed when it has one.
    private static Spinner Spinner(string name, Transform parent, NavMeshAgent agent)
    {
        // Builds a one-element array of the Spin type, found by name in Spinner's assembly, and
        // fills its single element with the Blades child, the up axis and a speed of 30.
        var spinner = Host.Create<Spinner>(name, parent);
        var spins = Array.CreateInstance(typeof(Spinner).Assembly.GetType("Spin"), 1);
        var spin = Activator.CreateInstance(spins.GetType().GetElementType());
        var blades = new GameObject("Blades").transform;
        blades.SetParent(spinner.transform, false);
        Set(spin, "part", blades);
        Set(spin, "up", Vector3.up);
        Set(spin, "speed", 30f);
        // The element's fields are set before it is stored. If Spin is a value type, the array
        // keeps a copy, and later Set calls on spin would not reach it.
        spins.SetValue(spin, 0);
        Set(spinner, "spins", spins);
        if (agent != null)
        {
            Set(spinner, "agent", agent);
            Set(spinner, "isVelocity", true);
        }
        return spinner;
    }

    // An on-screen arrow to a world target.
    private static ReturnHomeMarker Marker(string name, Transform ui)
    {
        // Unity swaps the object's plain Transform for a RectTransform when one is added.
        var marker = Host.Create<ReturnHomeMarker>(name, ui);
        marker.gameObject.AddComponent<RectTransform>();
        return marker;
    }

    private static Transform Slots(Transform parent, int count, bool active)
    {
        // Makes a child named Bricks holding count empty Slot objects, all switched on or all
        // switched off together. A count of 0 leaves the root empty.
        var root = new GameObject("Bricks").transform;
        root.SetParent(parent, false);
        for (var i = 0; i < count; i++)
            new GameObject("Slot").transform.SetParent(root, false);
        foreach (Transform slot in root)
            slot.gameObject.SetActive(active);
        return root;
    }

    private static T Asset<T>(string name) where T : Object
    {
        // The true argument allows a non-public constructor. The asset exists only in memory,
        // carrying just its name.
        var asset = (T)Activator.CreateInstance(typeof(T), true);
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// Reads a field by name through reflection, public or not. It throws NullReferenceException
    /// when no such field is found and InvalidCastException when the value is not a T.
    /// </summary>
    private static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    /// <summary>
    /// Writes a field by name through reflection. It throws NullReferenceException on a missing
    /// name and ArgumentException when the value's type does not fit the field.
    /// </summary>
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
