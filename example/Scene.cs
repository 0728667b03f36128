// The one scene, built in code as a scene file would hold it: each object with its real components and the
// serialized fields a scene would set. Blank placeholders (Host.Create) stand where the scene holds art.
using System.Collections.Generic;
using System.Reflection;
using _Project.Scripts.UI;
using Service;
using _Project.Scripts.UI.Reward;
using _Project.Scripts.UI.Upgrade;
using UnityEngine;
using UnityEngine.AI;

public static class Scene
{
    public static void Build()
    {
        Host.LoadScene(() =>
        {
            Host.Create<EventsController>("EventsController");
            Host.Create<GameManager>("GameManager");
            Host.Create<GameMgr>("GameMgr");
            Host.Create<GM>("GM");
            var game = Host.Create<GameController>("GameController");
            game.ADController = new ADController();
            Host.Create<AudioManager>("AudioManager");
            Host.Create<Store>("Store");
            foreach (var manager in new[] { typeof(PlayerHero), typeof(PartyCreator), typeof(WaveSystem), typeof(BlockInput), typeof(ATime), typeof(Timer), typeof(GameLoopControllerScript), typeof(SpawnAutoGun), typeof(UtilityController) })
                Host.Fill(new GameObject(manager.Name).AddComponent(manager));
            Host.Create<BaseManager>("BaseManager").graphicsFaderHud = Host.Create<GraphicsFader>("Hud");

            var ui = Host.Create<UIManager>("UI");
            Host.Create<BlackSmithPopupUI>("Blacksmith", ui.transform);
            Host.Create<HospitalPopupUI>("Hospital", ui.transform);
            Host.Create<BarrackPopupUI>("Barracks", ui.transform);
            Host.Create<AutoMinePopupUI>("AutoMine", ui.transform);
            Host.Create<BaseInfoPopup>("BaseInfo", ui.transform);
            Host.Create<FreeUnitPopupUI>("FreeUnits", ui.transform);
            var upgradeAd = Host.Create<UpgradeAd>("UpgradeAd", ui.transform);
            var reward = Host.Create<RewardCoinPopup>("RewardCoins", ui.transform);
            Set(reward, "upgradeAd", upgradeAd);
            Set(reward, "rewardMultiplierManager", Host.Create<RewardMultiplierManager>("Wheel", reward.transform));
            Set(reward, "rewardMultiplierSelector", Host.Create<RewardMultiplierSelector>("Arrow", reward.transform));
            var shop = Host.Create<ShopUI>("Shop", ui.transform);
            Set(Host.Create<SkinSelectPopup>("Skins", ui.transform), "shop", shop);
            Set(Host.Create<RebuildBasePopup>("Rebuild", ui.transform), "upgradeAd", upgradeAd);
            Host.Create<SettingsUI>("Settings", ui.transform);
            Host.Create<Rate>("Rate", ui.transform);
            Host.Create<PrivacyPolicyUI>("Privacy", ui.transform);

            var player = Host.Create<PlayerController>("Player");
            var body = player.gameObject;
            body.AddComponent<PlayerLife>().maxHealth = 100;
            body.AddComponent<JoystickMovement>();
            body.AddComponent<NavMeshAgent>();
            body.AddComponent<BoxCollider>();
            var weapon = body.AddComponent<PlayerWeaponController>();
            Host.Fill(weapon);
            weapon.animator = player.animator;
            Set(weapon, "frontCollider", Host.Create<FrontCollider>("Front", player.transform));
            var stack = Host.Create<PlayerRockDepositor>("RockStack", player.transform);
            Set(stack, "bricks", new[] { new GameObject("Brick"), new GameObject("Brick"), new GameObject("Brick") });
            Set(stack, "index", 3);
            Set(weapon, "rockDepositor", stack);
            Set(player, "uIHealth", Host.Create<UIHealth>("Health", player.transform));
            Host.Create<AnimationEvents>("PlayerCustomizationParent", player.transform);
            var bullet = new GameObject("Bullet", typeof(Rigidbody), typeof(BoxCollider));
            bullet.AddComponent<Projectile>();
            bullet.SetActive(false);
            var shot = ScriptableObject.CreateInstance<Automatic>();
            Set(shot, "bulletPref", bullet);
            Set(shot, "speed", 10f);
            Set(shot, "baseDamage", 5f);
            var pistol = Host.Create<Pistol>("Pistol", player.transform);
            pistol.currentDamage = 10f;
            Set(pistol, "gunAction", shot);
            Set(weapon, "guns", new BaseGun[] { pistol });

            var towns = Host.Create<NPCManager>("NPCManager");
            var hallBase = new GameObject("TownHall");
            hallBase.AddComponent<BaseController>().BaseInfos = new[] { new BaseInfo { IsEnable = true } };
            var hall = hallBase.AddComponent<PlayerTownHall>();
            Host.Fill(hall);
            hall.brokenParts.gameObject.SetActive(false);
            Host.Create<UIHealth>("Slot", hall.healthBar.transform);
            new GameObject("Piece", typeof(Rigidbody)).transform.SetParent(hall.brokenParts);
            towns.playerBases = new ALife[] { hall };
            towns.enemyBases = new ALife[] { Host.Create<PlayerTower>("EnemyTower") };

            Host.Create<RockSpawner>("RockSpawner");
            Host.Create<RockController>("Rock").gameObject.AddComponent<SphereCollider>();
            Host.Create<ItemController>("ItemController");
            Host.Create<UpgradeHandler>("UpgradeHandler");
            Set(Host.Create<ResourceManager>("ResourceManager"), "woodClips", new[] { AudioClip.Create("wood", 1, 1, 2, false) });
            Host.Create<CameraManager>("CameraManager").CurrentCamera = Host.Create<Camera>("Camera");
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
            miner.brickCreateRate = 5;
            var trolley = new GameObject("Trolley").transform;
            trolley.SetParent(miner.transform);
            Set(miner, "trolley", trolley);
            Set(miner, "trolleyBricksRoot", Slots(trolley, 3, true));
            Set(miner, "storeBricksRoot", Slots(miner.transform, 30, false));
            var ai = Host.Create<AIManager>("AIManager");
            var ours = Host.Create<SoldierSpawnInfo>("OurSoldiers", ai.transform);
            var theirs = Host.Create<SoldierSpawnInfo>("EnemySoldiers", ai.transform);
            Set(ai, "npcSpawnList", new[] { ours });
            Set(ai, "enemySpawnList", new[] { theirs });
            Host.Create<TutorialManager>("TutorialManager");
        });
    }

    private static Transform Slots(Transform parent, int count, bool active)
    {
        var root = new GameObject("Bricks").transform;
        root.SetParent(parent, false);
        for (var i = 0; i < count; i++)
            new GameObject("Slot").transform.SetParent(root, false);
        foreach (Transform slot in root)
            slot.gameObject.SetActive(active);
        return root;
    }

    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
