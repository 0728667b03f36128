/*
 * Checks the end-of-level reward popup, the free-unit popup and the rebuild popup. Some tests play
 * the full example scene through scripted host events (Scene.Build, Win, Play). Others assemble
 * only the components a popup reaches for, in BuildReward or BuildRebuild, and reach into private
 * fields by reflection through Set and Get. The constructor clears static popup flags that would
 * otherwise carry over from earlier tests, and subscribes to the static host log so ad messages
 * can be counted. Dispose removes that subscription again. Coin totals are read back from saved
 * player prefs through Coins.
 */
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
    /// <summary>
    /// The base constructor resets the host, the save data and the game state before this
    /// constructor runs. xUnit builds one instance per test and calls Dispose after it, so each
    /// test gets a fresh log list.
    /// </summary>
    public class RewardTests : SceneTest, IDisposable
    {
        /// <summary>
        /// Instance fields of any visibility, which lets Set and Get reach private serialized
        /// fields. Static fields are not matched by these flags.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Looks the field up on the runtime type. GetField returns null for a misspelt name, so
        /// SetValue then throws and the test fails at once. Private fields declared only on a base
        /// class are not found this way.
        /// </summary>
        private static void Set(object target, string name, object value) => target.GetType().GetField(name, Any).SetValue(target, value);

        private static T Get<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        /// <summary>
        /// Every host log line raised while this test runs. TakeRewardAndNoThanks counts the
        /// interstitial lines in it.
        /// </summary>
        private readonly List<string> log = new List<string>();

        public RewardTests()
        {
            // These statics survive between tests, so each test starts with the reward not yet
            // shown and the rate flag off.
            RewardCoinPopup.HasShownReward = RewardCoinPopup.ShowRate = GLOBALS.IsBoogie = false;
            // With both ads ready, popups take the ad path unless a test turns readiness off
            // itself.
            AdManager.IsRewardedReady = AdManager.IsInterstitialReady = true;
            Host.Logged += log.Add;
        }

        /// <summary>
        /// Removal works because a new delegate made from log.Add compares equal by target and
        /// method to the one added in the constructor.
        /// </summary>
        public void Dispose() => Host.Logged -= log.Add;

        // The end-of-level reward's rules: 100 * (1 + (3 - 1) / 5 * 2 upgrades) * 10 = 1800.
        private RewardCoinPopup popup;
        /// <summary>
        /// Filled by BuildReward. Tests drive the wheel, arrow and tiles directly or through paths
        /// such as RewardCoin/Wheel/Tile1.
        /// </summary>
        private RewardMultiplierManager wheel;
        private RewardMultiplierSelector arrow;
        private List<RewardMultiplierItemManager> tiles;

        /// <summary>
        /// levelNo is the saved, zero-based level index, written to prefs before the scene loads.
        /// The game state is set to Win first, so it already holds when the scene's components are
        /// created.
        /// </summary>
        private void BuildReward(int levelNo = 0)
        {
            GameManager.currentGameState = GameState.Win;
            PPController.SetItem(PPKeys.LevelNo, levelNo);
            Host.LoadScene(() =>
            {
                var ui = Host.Create<UIManager>("UI");
                Host.Create<GameManager>("GM").Info.baseUpgradeCount = 2;
                // A single level with 100 points and multiplier 3, which together with the two
                // base upgrades above give the 1800 reward.
                Set(Host.Create<LevelManager>("Levels"), "levels", new List<LevelData> { new LevelData { currentLevelPoint = 100, maxLevelPointMultiplier = 3 } });
                Host.Create<Language>("Language");
                Host.Create<Service.Rate>("Rate");
                Host.Create<JoyStickUIController>("Joystick");
                Host.Create<EnemyManager>("Enemies");
                // The coin resource sits under CoinView under the Hud panel under UI.
                Host.Create<Resource>("Coins", Host.Create<CoinView>("CoinView", Host.Create<HudPanel>("Hud", ui.transform).transform).transform);
                Host.Create<Camera>("Camera").gameObject.tag = "MainCamera";
                popup = Host.Create<RewardCoinPopup>("RewardCoin", ui.transform);
                popup.popupType = PopupType.REWARD_COIN;
                wheel = Host.Create<RewardMultiplierManager>("Wheel", popup.transform);
                arrow = Host.Create<RewardMultiplierSelector>("Arrow", wheel.transform);
                // Four tiles named Tile0 to Tile3 under the wheel. Enter and tap lines address
                // them by these names.
                tiles = Enumerable.Range(0, 4).Select(i => Host.Create<RewardMultiplierItemManager>("Tile" + i, wheel.transform)).ToList();
                // Colliders on the tiles let an enter event between the arrow and a tile reach
                // them. BonusButtonRunsTheWheel adds the arrow's own collider.
                tiles.ForEach(t => t.gameObject.AddComponent<BoxCollider>());
                Set(wheel, "rewardMultiplierItems", tiles);
                // One multiplier entry per tile, told apart only by a red channel of 0 to 3.
                Set(wheel, "multiplierValues", tiles.Select((t, i) => new MultiplierItem { multiplierColor = new Color(i, 0, 0, 1) }).ToList());
                Set(wheel, "arrowSelector", arrow.gameObject);
                // The wheel moves the arrow's own private RectTransform, so the position the test
                // reads is the one the wheel drives.
                Set(wheel, "selectorTransform", Get<RectTransform>(arrow, "arrowTransform"));
                Set(wheel, "arrowMoveDuration", 1f);
                // Wired both ways, since the arrow reports back to the wheel and the popup holds
                // both.
                Set(arrow, "rewardMultiplierManager", wheel);
                Set(popup, "upgradeAd", Host.Create<UpgradeAd>("UpgradeAd", ui.transform));
                Set(popup, "rewardMultiplierManager", wheel);
                Set(popup, "rewardMultiplierSelector", arrow);
            });
            // Advances the host clock by 0.1 s after loading, before the test acts on the popup.
            Host.Step(0.1f);
        }

        // After the win the player reaching its base opens the reward; the wheel stops on the tile the arrow
        // last touched, that multiple of the level's reward is granted once, and taking it ends the level: the next
        // level is played and the town hall grows.
        [Fact]
        public void ReachingHomeAfterAWinRunsTheWheelAndGrantsTheChosenMultipleOnce()
        {
            Scene.Build();
            Win();
            Assert.Equal(GameState.Win, GameManager.currentGameState);
            // The battle timer ended with the win: its end opens no free-unit popup.
            Play("wait 25");
            Assert.False(Find<IPopup>("UI/FreeUnits").IsOpen);
            Play("enter PlayerBase Player");
            // The full example level earns 1000. The amount on offer is 5000, five times that,
            // matching the top tile's x5.
            Assert.Equal("+1000 5000", Text("UI/RewardCoins/earned") + " " + Text("UI/RewardCoins/toEarn"));
            Assert.Equal(new[] { "x5", "x4", "x3", "x2" }, Enumerable.Range(0, 4).Select(i => Text($"UI/RewardCoins/Wheel/Tile{i}/multiplierText")));
            var arrow = Find<RectTransform>("UI/RewardCoins/Wheel/Arrow/arrowTransform");
            var x = arrow.anchoredPosition.x;
            Play("wait 0.5");
            // Half a second later the arrow has moved, so the wheel is running before any tap.
            Assert.NotEqual(x, arrow.anchoredPosition.x);

            // The arrow touches Tile0 and then Tile1, so the wheel stops on Tile1 (x4) and 1000 *
            // 4 = 4000 is granted. The second SelectMultiplier tap grants nothing more, otherwise
            // the total would be 8000.
            Play("enter UI/RewardCoins/Wheel/Arrow UI/RewardCoins/Wheel/Tile0", "enter UI/RewardCoins/Wheel/Arrow UI/RewardCoins/Wheel/Tile1",
                "tap UI/RewardCoins/Wheel SelectMultiplier", "tap UI/RewardCoins/Wheel SelectMultiplier");
            Assert.Equal(4000, Coins);
            var hall = Find<PlayerTownHall>("TownHall");
            // Worked out before the take, because taking the reward raises maxHealth by
            // IgPerLevel. Afterwards both max health and health equal this value.
            var grown = hall.maxHealth + PlayerPrefConstant.IgPerLevel;
            Play("tap UI/RewardCoins OnTakeRewardPressed");
            // The saved level index moves from 0 to 1.
            Assert.Equal(1, PPController.GetItem(PPKeys.LevelNo));
            Assert.Equal((grown, grown), (hall.maxHealth, hall.health));
        }

        [Theory]
        [InlineData(true, 9000 * 2)]
        [InlineData(false, 0)]
        public void VideoButtonDoublesTheRewardAndGrantsItOnlyWhenWatched(bool adReady, int coins)
        {
            BuildReward();
            // Reach home is raised before the popup shows, so the popup works out the reward on
            // the way in.
            EventsController.RaiseReachHomeEvent();
            UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
            AdManager.IsRewardedReady = adReady;

            popup.DoUpgrade(0);
            Assert.Equal(coins, Coins);
            Assert.Equal(!adReady, popup.gameObject.activeSelf);
            // A video that failed leaves the reward as it was for the next one.
            AdManager.IsRewardedReady = true;
            if (!adReady)
                popup.DoUpgrade(0);
            // Whether the video plays on the first call or only on the retry, the total is the
            // same 18000, granted once.
            Assert.Equal(9000 * 2, Coins);
        }

        // The bonus button runs the wheel on the level's reward, also when the popup opened without working it out.
        [Fact]
        public void BonusButtonRunsTheWheelOnTheLevelsReward()
        {
            BuildReward();
            // Both flags are set before showing, so the popup opens without working out the
            // reward. The bonus button must then do it.
            RewardCoinPopup.HasShownReward = RewardCoinPopup.ShowRate = true;
            UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
            popup.OnGetBonusButtonClicked();
            arrow.gameObject.AddComponent<BoxCollider>();
            Play("enter RewardCoin/Wheel/Arrow RewardCoin/Wheel/Tile1", "tap RewardCoin/Wheel SelectMultiplier");
            // The arrow last touched Tile1 (x4): 1800 * 4 = 7200.
            Assert.Equal(1800 * 4, Coins);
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
            // Each close path shows the interstitial once, so two log lines appear in all. No
            // reward event was raised, so no coins are granted.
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

        // The free-unit popup opens at the battle timer's end, here once the battle has started; its
        // video drops the offered free units by parachute, each landing drops its pack and leaves the camera, and they
        // walk to their hooks; no thanks closes it and drops none.
        [Fact]
        public void FreeUnitsVideoDropsTheOfferedUnitsByParachute()
        {
            Scene.Build();
            // The battle starts when the player enters the enemy base at 3 s, and its timer ends
            // within the next 20 s.
            Play("wait 3", "enter EnemyBase Player", "wait 20");
            Assert.True(Find<IPopup>("UI/FreeUnits").IsOpen && Host.Find("BottomBanner").activeSelf);
            // The number of units on offer is the count of the popup's private indices dictionary.
            var offered = Get<Dictionary<int, int>>(Find<FreeUnitPopupUI>("UI/FreeUnits"), "indices").Count;
            // The 6 s wait gives the drops time to land.
            Play("tap UI/FreeUnits OnTakeRewardPressed", "wait 6");
            Assert.False(Find<IPopup>("UI/FreeUnits").IsOpen);
            var chutes = Object.FindObjectsByType<Parachute>(FindObjectsSortMode.None);
            Assert.Equal(offered, chutes.Length);
            // The drops' spawn point is back where it was for the next gift.
            Assert.Equal(new Vector3(0, 20, 15), Host.Find("UI/FreeUnits/spawnPoint").transform.position);
            // Each parachute ends with its index at 0, landed, and its pack model hidden.
            Assert.All(chutes, c => Assert.Equal((0, true, false), (Get<int>(c, "i"), Get<bool>(c, "landed"), Get<MeshRenderer>(c, "packModel").enabled)));
            Assert.Equal(Vector3.zero, Camera.main.transform.position);
            foreach (var unit in chutes.Select(c => c.transform.parent.GetComponent<NPCController>()))
            {
                // Tanks and every type whose name starts with Package_ head to TankHook. All
                // others head to SoldierHook.
                var tank = unit.npcType == NPCType.Tank || unit.npcType.ToString().StartsWith("Package_");
                Assert.Equal(Host.Find(tank ? "TankHook" : "SoldierHook").transform.position, unit.agent.destination);
            }
        }

        [Fact]
        public void FreeUnitNoThanksClosesAndHidesTheBanner()
        {
            Scene.Build();
            // 23 s without entering the enemy base still reaches the timer's end, and no thanks is
            // pressed on that popup.
            Play("wait 23", "tap UI/FreeUnits OnNoThanksPressed");
            Assert.False(Host.Find("UI/FreeUnits").activeSelf || Host.Find("BottomBanner").activeSelf);
            Assert.Null(Host.Find("Parachute(Clone)"));
        }

        // Rebuilding fallen bases.
        private RebuildBasePopup rebuild;
        private UpgradeAd upgradeAd;
        private GameObject[] bases;

        /// <summary>
        /// Two inactive bases, each tied to a FallenBaseUI marker, then one fall event per base.
        /// The events are raised after the scene has loaded, so the markers exist to hear them.
        /// </summary>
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

        // A watch tower shot down drops its walls; when every counted base has fallen the rebuild popup opens,
        // and its video puts the walls back and removes the markers.
        [Fact]
        public void RebuildPopupOpensWhenEveryFallenBaseFellAndTheVideoRebuildsThem()
        {
            Scene.Build();
            // The watch tower sits in the tank zone for 3 s and loses its walls. One fallen tower
            // of the two is not enough to open the popup.
            Play("wait 1", "enter EnemyBase/Tank/Zone WatchTower", "wait 3");
            Assert.False(Host.Find("WatchTower/Walls").activeSelf);
            Assert.False(Find<IPopup>("UI/Rebuild").IsOpen);
            // The first tower leaves the zone and the second enters, so the second falls while the
            // first stays down.
            Play("exit EnemyBase/Tank/Zone WatchTower", "enter EnemyBase/Tank/Zone WatchTower2", "wait 3");
            Assert.True(Find<IPopup>("UI/Rebuild").IsOpen);
            Assert.Equal("NO, THANKS", Text("UI/Rebuild/noThanks"));

            Play("tap UI/Rebuild OnRebuildPressed");
            Assert.False(Host.Find("UI/Rebuild").activeSelf);
            Assert.True(Host.Find("WatchTower/Walls").activeSelf && Host.Find("WatchTower2/Walls").activeSelf);
            Assert.Empty(Object.FindObjectsByType<FallenBaseUI>(FindObjectsSortMode.None));
            // The rebuilt towers stand again and can fall again.
            Assert.Equal(100, Find<PlayerTower>("WatchTower2").health);
            // WatchTower2 is still in the zone from the earlier enter, so 3 more seconds bring its
            // walls down again.
            Play("wait 3");
            Assert.False(Host.Find("WatchTower2/Walls").activeSelf);
        }

        [Fact]
        public void RebuildWithoutAdsShowsTheUpgradeNotificationAndNoThanksCloses()
        {
            BuildRebuild(GameState.Win);
            // The two falls raised in BuildRebuild do not open the popup here.
            Assert.False(rebuild.IsOpen);

            // With no ads ready, showing the popup leaves it hidden and turns on UpgradeAd's
            // notification instead.
            AdManager.IsRewardedReady = AdManager.IsInterstitialReady = false;
            UIManager.Instance.ShowPopup(PopupType.REBUILD);
            Assert.False(rebuild.gameObject.activeSelf);
            Assert.True(Get<GameObject>(upgradeAd, "notification").activeSelf);

            AdManager.IsRewardedReady = true;
            UIManager.Instance.ShowPopup(PopupType.REBUILD);
            rebuild.OnNoThanksPressed();
            Assert.False(rebuild.gameObject.activeSelf);
            // No thanks closes the popup and leaves both bases inactive.
            Assert.All(bases, b => Assert.False(b.activeSelf));
        }
    }
}
