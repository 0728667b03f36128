using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _Project.Scripts.GamePlay;
using _Project.Scripts.GamePlay.FallenBase;
using _Project.Scripts.Level;
using _Project.Scripts.UI.Guide;
using _Project.Scripts.UI.Reward;
using _Project.Scripts.UI.Upgrade;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Security.Tests
{
    public class RewardTests : SceneTest, IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private static void Set(object target, string name, object value) => target.GetType().GetField(name, Any).SetValue(target, value);

        private static T Get<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        private readonly List<string> log = new List<string>();

        public RewardTests()
        {
            RewardCoinPopup.HasShownReward = RewardCoinPopup.ShowRate = GLOBALS.IsBoogie = false;
            AdManager.IsRewardedReady = AdManager.IsInterstitialReady = true;
            GameManager.currentGameState = GameState.Win;
            Host.Logged += log.Add;
        }

        public void Dispose() => Host.Logged -= log.Add;

        // Job 1: end-of-level reward: 100 * (1 + (3 - 1) / 5 * 2 upgrades) * 10 = 1800.
        private RewardCoinPopup popup;
        private RewardMultiplierManager wheel;
        private RewardMultiplierSelector arrow;
        private List<RewardMultiplierItemManager> tiles;

        private void BuildReward(int levelNo = 0)
        {
            PPController.SetItem(PPKeys.LevelNo, levelNo);
            Host.LoadScene(() =>
            {
                var ui = Host.Create<UIManager>("UI");
                Host.Create<GameManager>("GM").Info.baseUpgradeCount = 2;
                Set(Host.Create<LevelManager>("Levels"), "levels", new List<LevelData> { new LevelData { currentLevelPoint = 100, maxLevelPointMultiplier = 3 } });
                Host.Create<Language>("Language");
                Host.Create<JoyStickUIController>("Joystick");
                Host.Create<EnemyManager>("Enemies");
                Host.Create<Resource>("Coins", Host.Create<CoinView>("CoinView", Host.Create<HudPanel>("Hud", ui.transform).transform).transform);
                Host.Create<Camera>("Camera").gameObject.tag = "MainCamera";
                popup = Host.Create<RewardCoinPopup>("RewardCoin", ui.transform);
                popup.popupType = PopupType.REWARD_COIN;
                wheel = Host.Create<RewardMultiplierManager>("Wheel", popup.transform);
                arrow = Host.Create<RewardMultiplierSelector>("Arrow", wheel.transform);
                tiles = Enumerable.Range(0, 4).Select(i => Host.Create<RewardMultiplierItemManager>("Tile" + i, wheel.transform)).ToList();
                tiles.ForEach(t => t.gameObject.AddComponent<BoxCollider>());
                Set(wheel, "rewardMultiplierItems", tiles);
                Set(wheel, "multiplierValues", tiles.Select((t, i) => new MultiplierItem { multiplierColor = new Color(i, 0, 0, 1) }).ToList());
                Set(wheel, "arrowSelector", arrow.gameObject);
                Set(wheel, "selectorTransform", Get<RectTransform>(arrow, "arrowTransform"));
                Set(wheel, "arrowMoveDuration", 1f);
                Set(arrow, "rewardMultiplierManager", wheel);
                Set(popup, "upgradeAd", Host.Create<UpgradeAd>("UpgradeAd", ui.transform));
                Set(popup, "rewardMultiplierManager", wheel);
                Set(popup, "rewardMultiplierSelector", arrow);
            });
            Host.Step(0.1f);
        }

        private static int Coins => PPController.GetItem(PPKeys.Coin);
        [Fact]
        public void WinRewardRunsTheWheelAndGrantsTheChosenMultipleOnce()
        {
            BuildReward();
            var chosen = 0;
            wheel.OnMultiplierSelected.AddListener((int m) => chosen = m);

            EventsController.RaiseReachHomeEvent();
            UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
            Assert.Equal("+1800", Get<TMP_Text>(popup, "earned").text);
            Assert.Equal("9000", Get<TMP_Text>(popup, "toEarn").text);
            Assert.Equal(new[] { "x5", "x4", "x3", "x2" }, tiles.Select(t => Get<TMP_Text>(t, "multiplierText").text));
            Assert.Equal(new Color(2, 0, 0, 1), Get<Image>(tiles[2], "multiplierImage").color);
            var rect = Get<RectTransform>(arrow, "arrowTransform");
            var x = rect.anchoredPosition.x;
            Host.Step(0.5f);
            Assert.NotEqual(x, rect.anchoredPosition.x);

            arrow.SendMessage("OnTriggerEnter", tiles[0].GetComponent<Collider>());
            arrow.SendMessage("OnTriggerEnter", tiles[2].GetComponent<Collider>());
            wheel.SelectMultiplier();
            Assert.Equal(3, chosen);
            Assert.Equal(1800 * 3, Coins);

            UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
            wheel.SelectMultiplier();
            Assert.Equal(1800 * 3, Coins);
        }

        [Theory]
        [InlineData(true, 9000 * 2)]
        [InlineData(false, 0)]
        public void VideoButtonDoublesTheRewardAndGrantsItOnlyWhenWatched(bool adReady, int coins)
        {
            BuildReward();
            EventsController.RaiseReachHomeEvent();
            UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
            AdManager.IsRewardedReady = adReady;

            popup.DoUpgrade(0);
            Assert.Equal(coins, Coins);
            Assert.Equal(!adReady, popup.gameObject.activeSelf);
        }

        [Fact]
        public void TakeRewardAndNoThanksShowTheInterstitialAndClose()
        {
            BuildReward();
            UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
            popup.OnTakeRewardPressed();
            Assert.False(popup.gameObject.activeSelf);

            UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
            popup.OnNoThanksPressed();
            Assert.False(popup.gameObject.activeSelf);
            Assert.Equal(2, log.Count(l => l == "Ads: interstitial at end_game_screen closed"));
            Assert.Equal(0, Coins);
        }

        // Level number 47 (saved index 46) is the final one.
        [Theory]
        [InlineData(46, false)]
        [InlineData(10, true)]
        public void FinalLevelTurnsTheRateFlagOff(int levelNo, bool showRate)
        {
            BuildReward(levelNo);
            RewardCoinPopup.HasShownReward = RewardCoinPopup.ShowRate = true;
            UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
            Assert.Equal(showRate, RewardCoinPopup.ShowRate);
        }

        // Job 2: free units.
        private FreeUnitPopupUI freeUnits;
        private AdBanner banner;
        private Hook soldierHook, tankHook;
        private VisualFeedback[] buttons;
        private Sprite[] icons;
        private NPCController[] prefabs;

        private static NPCController Unit<T>(NPCType type) where T : NPCController
        {
            var unit = Host.Create<T>(type.ToString());
            unit.npcType = type;
            unit.gameObject.AddComponent<NavMeshAgent>();
            return unit;
        }

        private void BuildFreeUnits(int buttonCount)
        {
            icons = Enumerable.Range(0, 15).Select(_ => (Sprite)Activator.CreateInstance(typeof(Sprite), true)).ToArray();
            Host.LoadScene(() =>
            {
                var game = Host.Create<GameController>("Game");
                game.ADController = Host.Create<ADController>("Ads", game.transform);
                banner = Host.Create<AdBanner>("Banner", game.ADController.transform);
                Host.Create<BuildingControl>("Buildings");
                prefabs = new[] { Unit<MilitaryController>(NPCType.Military), Unit<FighterController>(NPCType.Bazooka), Unit<TankController>(NPCType.Tank) };
                Set(game, "soldierPrefabs", prefabs.Take(2).ToList());
                Set(game, "tankPrefabs", prefabs.Skip(2).ToList());
                soldierHook = Host.Create<Hook>("SoldierHook");
                tankHook = Host.Create<Hook>("TankHook");
                tankHook.transform.position = Vector3.right * 3;
                var chute = Host.Create<Parachute>("Chute").gameObject;
                chute.SetActive(false);
                freeUnits = Host.Create<FreeUnitPopupUI>("FreeUnits");
                freeUnits.gameObject.SetActive(false);
                buttons = Enumerable.Range(0, buttonCount).Select(i => Host.Create<VisualFeedback>("Button" + i, freeUnits.transform)).ToArray();
                Set(freeUnits, "buttons", buttons.Select(b => b.gameObject).ToArray());
                Set(freeUnits, "icons", icons);
                Set(freeUnits, "parachutePref", chute);
                Set(freeUnits, "soldierHook", soldierHook);
                Set(freeUnits, "tankHook", tankHook);
                Get<Transform>(freeUnits, "spawnPoint").position = new Vector3(0, 10, 0);
            });
        }

        private List<NPCController> Spawned() => Object.FindObjectsByType<NPCController>(FindObjectsSortMode.None).Except(prefabs).OrderBy(n => n.npcType).ToList();

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FreeUnitsDropOneUnitPerButtonOntoItsHook(bool byVideo)
        {
            BuildFreeUnits(2);
            Random.InitState(42); // the buttons offer Military and Tank
            freeUnits.ShowPopup();
            Assert.Equal(new[] { icons[10], icons[2] }, buttons.Select(b => Get<Image>(b, "icon").sprite));
            Assert.True(banner.gameObject.activeSelf);

            if (byVideo)
                freeUnits.OnTakeRewardPressed();
            else
                EventsController.RaiseSendMsgEvent("Y", SendMsgType.SEND_MSG_FREE_OFFER);

            Assert.False(freeUnits.gameObject.activeSelf);
            var units = Spawned();
            Assert.Equal(new[] { NPCType.Tank, NPCType.Military }, units.Select(u => u.npcType));
            Host.Step(5f);
            Assert.Equal(tankHook.transform.position, units[0].agent.destination);
            Assert.Equal(soldierHook.transform.position, units[1].agent.destination);
            Assert.Contains(log, l => l.StartsWith("Tracking: give soldiers"));
            Assert.Contains("Tracking: iap NoAD", log);
        }

        [Fact]
        public void ReinforcementGivesTheSavedPistolitUnitOnlyAfterTheVideo()
        {
            BuildFreeUnits(2);
            PlayerData.Save.pistolitIndex = 1;
            Random.InitState(18); // both buttons hold slot 2, the pistolit one
            freeUnits.ShowPopup();

            foreach (var adReady in new[] { false, true })
            {
                AdManager.IsRewardedReady = adReady;
                freeUnits.DoUpgrade((int)MsgType.NOTICE_BUY_SOLDIER);
                Assert.Equal(adReady ? 1 : 0, Spawned().Count);
            }
            Assert.Equal(NPCType.Bazooka, Spawned()[0].npcType);
            Assert.Equal(2, PlayerData.Save.pistolitIndex);
            Assert.False(freeUnits.gameObject.activeSelf);
        }

        [Fact]
        public void FreeUnitNoThanksClosesAndHidesTheBanner()
        {
            BuildFreeUnits(1);
            freeUnits.ShowPopup();
            freeUnits.OnNoThanksPressed();

            Assert.False(freeUnits.gameObject.activeSelf);
            Assert.False(banner.gameObject.activeSelf);
            Assert.Empty(Spawned());
        }

        // Job 3: rebuilding fallen bases.
        private RebuildBasePopup rebuild;
        private UpgradeAd upgradeAd;
        private GameObject[] bases;

        private void BuildRebuild(GameState state)
        {
            GameManager.currentGameState = state;
            Host.LoadScene(() =>
            {
                var ui = Host.Create<UIManager>("UI");
                Host.Create<GameManager>("GM");
                Host.Create<AudioManager>("Audio");
                Host.Create<Language>("Language");
                upgradeAd = Host.Create<UpgradeAd>("UpgradeAd", ui.transform);
                rebuild = Host.Create<RebuildBasePopup>("Rebuild", ui.transform);
                rebuild.popupType = PopupType.REBUILD;
                Set(rebuild, "upgradeAd", upgradeAd);
                bases = new[] { new GameObject("Base1"), new GameObject("Base2") };
                foreach (var b in bases)
                {
                    b.SetActive(false);
                    Set(Host.Create<FallenBaseUI>(b.name + "Marker"), "fallenBase", b);
                }
            });
            EventsController.RaisePlayerBaseFallEvent();
            EventsController.RaisePlayerBaseFallEvent();
        }

        [Fact]
        public void RebuildPopupOpensWhenEveryFallenBaseFellAndTheVideoRebuildsThem()
        {
            BuildRebuild(GameState.Idle);
            Assert.True(rebuild.IsOpen);
            Assert.Equal("NO, THANKS", Get<TMP_Text>(rebuild, "noThanks").text);

            rebuild.OnRebuildPressed();
            Assert.False(rebuild.gameObject.activeSelf);
            Assert.All(bases, b => Assert.True(b.activeSelf));
            Assert.Empty(Object.FindObjectsByType<FallenBaseUI>(FindObjectsSortMode.None));
        }

        [Fact]
        public void RebuildWithoutAdsShowsTheUpgradeNotificationAndNoThanksCloses()
        {
            BuildRebuild(GameState.Win);
            Assert.False(rebuild.IsOpen);

            AdManager.IsRewardedReady = AdManager.IsInterstitialReady = false;
            UIManager.Instance.ShowPopup(PopupType.REBUILD);
            Assert.False(rebuild.gameObject.activeSelf);
            Assert.True(Get<GameObject>(upgradeAd, "notification").activeSelf);

            AdManager.IsRewardedReady = true;
            UIManager.Instance.ShowPopup(PopupType.REBUILD);
            rebuild.OnNoThanksPressed();
            Assert.False(rebuild.gameObject.activeSelf);
            Assert.All(bases, b => Assert.False(b.activeSelf));
        }
    }
}
