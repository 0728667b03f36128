/*
 * Tests the base buildings' upgrade popups, the barracks, the auto miner, rock-based building,
 * base zones and saved progress. Most tests seed coins or levels in `PlayerData.Save` or
 * `PlayerPrefs`, build the scene, walk the player into a building's zone, open its popup from the
 * HUD and confirm with `Yes`, then compare coins, saved levels and popup texts. Each priced
 * purchase is traced as numbers: one that is affordable lowers the coins by its price, while one
 * that is too dear changes nothing and leaves the confirmation closed. The last two tests build
 * single objects by hand to check zone triggers, saved counters and the rock stack.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ScriptableObjects;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    public class UpgradeTests : SceneTest
    {
        /// <summary>
        /// Reads public and non-public instance fields by name; a wrong name makes `GetField`
        /// return null and the call throws.
        /// </summary>
        private static T Get<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

        /// <summary>
        /// Writes only non-public instance fields, unlike `Get`, which also reads public ones.
        /// </summary>
        private static void Set(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>
        /// Confirms whatever purchase the confirmation popup is currently asking about.
        /// </summary>
        private const string Yes = "tap UI/PurchaseConfirmation OnYesPressed";

        // A saved game with these coins; the player walks into the building's zone and opens its popup from the HUD.
        private static void OpenBuilding(int coins, string zone)
        {
            // Coins are saved before `Scene.Build` so the building popups see them when they open.
            PPController.AddCoin(coins);
            Scene.Build();
            Play($"enter {zone}Zone Player", "tap UI/Hud OnUpgradePressed");
        }

        [Fact]
        public void BlacksmithUpgradesAreConfirmedPaidAndRefusedWithoutCoins()
        {
            OpenBuilding(400, "Blacksmith");
            Play("tap UI/Blacksmith OnDamageLevelUpPressed");
            Assert.Equal("NOTICE_UPGRADE_DAMAGE", Text("UI/PurchaseConfirmation/question"));
            Assert.True(Find<IPopup>("UI/Blacksmith").IsOpen);

            // Refusing closes the confirmation, so the following `Yes` confirms nothing: coins
            // stay 400 and damage stays at level 1.
            Play("tap UI/PurchaseConfirmation OnNoPressed", Yes);
            Assert.Equal((400, 1), (Coins, PlayerData.Save.towerDamageLevel));

            // Both first upgrades are paid, taking 400 to 200 and raising damage and armor to
            // level 2; the next damage price shows 250.
            Play("tap UI/Blacksmith OnDamageLevelUpPressed", Yes, "tap UI/Blacksmith OnArmorLevelUpPressed", Yes);
            Assert.Equal((200, 2, 2), (Coins, PlayerData.Save.towerDamageLevel, PlayerData.Save.towerArmorLevel));
            Assert.Equal("DAMAGE\nLvl 2 250", Text("UI/Blacksmith/damageLevelText") + " " + Text("UI/Blacksmith/damagePrice"));

            // With 200 coins against a 250 price, the upgrade is refused before asking: nothing is
            // paid and the confirmation stays closed.
            Play("tap UI/Blacksmith OnDamageLevelUpPressed", Yes);
            Assert.Equal((200, 2), (Coins, PlayerData.Save.towerDamageLevel));
            Assert.False(Find<IPopup>("UI/PurchaseConfirmation").IsOpen);
        }

        [Fact]
        public void BlacksmithArmorUpgradeToMaxShowsMaxAndFadesTheHolders()
        {
            // Damage already at its maximum and armor one step below, so only the armor upgrade
            // can be bought.
            PlayerData.Save.towerDamageLevel = Const.MAX_TOWER_DAMAGE;
            PlayerData.Save.towerArmorLevel = Const.MAX_TOWER_ARMOR - 1;
            OpenBuilding(5000, "Blacksmith");
            Play("tap UI/Blacksmith OnArmorLevelUpPressed", Yes, "tap UI/Blacksmith OnDamageLevelUpPressed", Yes);

            // Only the armor upgrade was charged, taking 5000 to 4000; at their maximum both sides
            // show "MAX", fade to alpha 0.6 and stop taking clicks.
            Assert.Equal(4000, Coins);
            foreach (var side in new[] { "damage", "armor" })
            {
                Assert.Equal("MAX", Text($"UI/Blacksmith/{side}Price"));
                Assert.Equal(0.6f, Find<CanvasGroup>($"UI/Blacksmith/{side}Holder").alpha);
                Assert.False(Find<CanvasGroup>($"UI/Blacksmith/{side}Holder").blocksRaycasts);
            }
        }

        /// <summary>
        /// From level 1 the upgrade costs 150, taking 1000 to 850 and showing the next price, 300;
        /// at `MAX_HOSPITAL` nothing is charged and the price reads "MAX".
        /// </summary>
        [Theory]
        [InlineData(1, 850, 2, "300")]
        [InlineData(Const.MAX_HOSPITAL, 1000, Const.MAX_HOSPITAL, "MAX")]
        public void HospitalLevelUpPaysUntilMax(int level, int coinsAfter, int levelAfter, string price)
        {
            PlayerData.Save.hospitalLevel = level;
            OpenBuilding(1000, "Hospital");
            Play("tap UI/Hospital OnLevelUpPressed", Yes);

            Assert.Equal((coinsAfter, levelAfter), (Coins, PlayerData.Save.hospitalLevel));
            Assert.Equal(price, Text("UI/Hospital/levelPriceText"));
            Assert.Equal(0.5f, Find<CanvasGroup>("UI/Hospital/healHolder").alpha);
        }

        [Fact]
        public void HospitalOpensAndClosesCountTowardAnInterstitial()
        {
            var logs = new List<string>();
            Host.Logged += logs.Add;
            // Starting at 4, opening and closing the hospital counts 2, reaching 6 without an
            // interstitial.
            PlayerData.Save.curPopupADCount = 4;
            OpenBuilding(0, "Hospital");
            Play("tap UI/Hospital ClosePopup");
            Assert.Equal(6, PlayerData.Save.curPopupADCount);
            Assert.DoesNotContain(logs, l => l.Contains("interstitial"));

            // Opening at 6 shows an interstitial and leaves the count at 1.
            Play("tap UI/Hud OnUpgradePressed");
            Host.Logged -= logs.Add;

            Assert.Contains(logs, l => l.Contains("interstitial"));
            Assert.Equal(1, PlayerData.Save.curPopupADCount);
        }

        [Fact]
        public void BarracksBuysSoldiersForCoinsAndForAVideo()
        {
            OpenBuilding(120, "BarrackShieldman");
            Assert.Equal("SHIELDMAN 0 100", Text("UI/BarrackShieldman/title") + " " + Text("UI/BarrackShieldman/counterText") + " " + Text("UI/BarrackShieldman/priceText"));

            // The first soldier costs 100 of the 120 coins; the second is refused for want of
            // coins, so one shieldman is owned and 20 coins remain.
            Play("tap UI/BarrackShieldman OnButtonPressed", Yes, "tap UI/BarrackShieldman OnButtonPressed", Yes);
            Assert.Equal((20, 1), (Coins, PPController.GetSoldierCount(NPCType.Shieldman)));

            // Watching the video raises the counter from 1 to 6.
            Play("tap UI/BarrackShieldman OnAdButtonPressed");
            Assert.Equal("6", Text("UI/BarrackShieldman/counterText"));
        }

        [Fact]
        public void AutoMinerFillsItsTrolleyUnloadsItAndStoresBricksUntilFull()
        {
            // 28 saved bricks in a store of 30 leave room for two more.
            PlayerPrefs.SetInt("AutoMinerBrick", 28);
            Scene.Build();
            var load = Host.Find("Track/Trolley/Bricks").transform;
            // The scene's load unloads one brick per 0.5 s clip, then 5 bricks a second fill it.
            foreach (var (seconds, count) in new[] { (0.7f, 1), (0.4f, 0), (0.4f, 2) })
            {
                Play($"wait {seconds}");
                Assert.Equal(count, load.childCount);
            }

            // A brick entering the miner counts after 1.2 s and is saved to "AutoMinerBrick" at
            // once.
            Play("enter AutoMiner Trolley/Bricks/Brick(Clone)", "wait 1.2");
            Assert.Equal("29 / 30", Text("AutoMiner/brickCountText"));
            Assert.Equal(29, PlayerPrefs.GetInt("AutoMinerBrick"));

            // Two more bricks arrive, but the store tops out at 30, and while it is full the
            // trolley is no longer loaded: its load stays empty for the next 2 s.
            Play("enter AutoMiner Trolley/Bricks/Brick(Clone)", "enter AutoMiner Brick(Clone)", "wait 1.5");
            Assert.Equal("30 / 30", Text("AutoMiner/brickCountText"));
            for (int i = 0; i < 20; i++)
            {
                Play("wait 0.1");
                Assert.Equal(0, load.childCount);
            }
        }

        [Fact]
        public void AutoMinePopupShowsTheMinerAndUpgradesForCoins()
        {
            // Initial popup: capacity 30, 300 a minute, price 100 and "Lvl 1".
            OpenBuilding(150, "AutoMiner");
            Assert.Equal("30 300 100 Lvl 1", string.Join(" ", new[] { "capacityText", "perMinText", "priceText", "levelText" }.Select(t => Text("UI/AutoMiner/" + t))));

            // The first upgrade takes 150 to 50; the second, now priced 200, is refused.
            Play("tap UI/AutoMiner OnButtonPressed", Yes, "tap UI/AutoMiner OnButtonPressed", Yes);

            // The saved level reads 1 while the label reads "Lvl 2", so the label shows one more
            // than the saved value; the paid upgrade also counts one base upgrade.
            Assert.Equal((50, 1), (Coins, PPController.GetItem(PPKeys.AutoMineLevel)));
            Assert.Equal(1, GameManager.Instance.Info.baseUpgradeCount);
            Assert.Equal("200 Lvl 2", Text("UI/AutoMiner/priceText") + " " + Text("UI/AutoMiner/levelText"));
            // The paid upgrade raised the miner's rate; the one refused for want of coins left it.
            Assert.Equal((15, "900"), (Find<AutoMiner>("AutoMiner").brickCreateRate, Text("UI/AutoMiner/perMinText")));
            // Switching the miner off and on again leaves its rate.
            var miner = Find<AutoMiner>("AutoMiner");
            miner.enabled = false;
            miner.enabled = true;
            Assert.Equal(15, miner.brickCreateRate);
        }

        // A space the player brings a rock to is built: the rock leaves the count and the back, the
        // base's info popup names it, and closing it finishes the base (the main base gets its cannon); without a
        // rock nothing is built.
        [Fact]
        public void ARockBroughtToABuildingSpaceBuildsTheBase()
        {
            Scene.Build();
            Play("wait 1", "enter HospitalSite Player");
            Assert.False(Host.Find("UI/BaseInfo").activeSelf);
            // Each rock is picked up and broken by a jackhammer animation event, leaving the stack
            // index at 5 after two rocks.
            Play("enter Player Rock", "anim Player/PlayerCustomizationParent JackHammerAnimEvent", "wait 3",
                "enter Player Rock(Clone)", "anim Player/PlayerCustomizationParent JackHammerAnimEvent", "wait 1");
            Assert.Equal(5, Get<int>(Find<PlayerRockDepositor>("Player/RockStack"), "index"));

            Play("enter HospitalSite Player", "wait 1");
            Assert.Equal("HOSPITAL Heals the soldiers.", Text("UI/BaseInfo/title") + " " + Text("UI/BaseInfo/info"));
            // Building takes one rock from the saved count and one from the stack, leaving 1 and
            // index 4.
            Assert.Equal((1, 4), (PPController.GetRockCount(), Get<int>(Find<PlayerRockDepositor>("Player/RockStack"), "index")));
            Assert.True(Find<ParticleSystem>("Factory/buildCompleteParticle").isPlaying);
            Play("tap UI/BaseInfo ClosePopup");
            // Closing the popup finishes the base; the hospital does not turn on the cannon.
            Assert.Equal(1, PPController.GetCompleteBaseCount());
            Assert.False(Host.Find("PlayerBase/cannon").activeSelf);

            Play("enter TownHall Player", "tap UI/BaseInfo ClosePopup");
            Assert.True(Host.Find("PlayerBase/cannon").activeSelf);
            // The town hall uses the last rock; it turns the cannon on, while the complete-base
            // count stays 1.
            Assert.Equal((0, 1), (PPController.GetRockCount(), PPController.GetCompleteBaseCount()));
        }

        [Fact]
        public void BaseZoneOffersItsPopupToThePlayerInside()
        {
            // Only `GameMgr` is loaded, so the popups react just to this tagged player and its
            // collider.
            Host.LoadScene(() => Host.Create<GameMgr>("GameMgr"));
            var player = Host.Create<Player>("Player");
            player.tag = BattleLand.Tag.Player;
            var body = player.gameObject.AddComponent<BoxCollider>();
            var first = Host.Create<BaseUpgradePopup>("A");
            var second = Host.Create<BaseUpgradePopup>("B");
            GameMgr.Instance.CurrentUpgradePopup = null;

            // The player keeps the last zone entered, but `CurrentUpgradePopup` keeps the first
            // one set while it was null.
            first.SendMessage("OnTriggerEnter", body);
            second.SendMessage("OnTriggerEnter", body);
            Assert.Equal(second, player.AvailablePopup);
            Assert.Equal(PopupType.Base, player.popupType);
            Assert.Equal(first, GameMgr.Instance.CurrentUpgradePopup);

            // Leaving the first zone clears `CurrentUpgradePopup` but not the player's popup,
            // which stays the second until its own exit resets the type to None.
            first.SendMessage("OnTriggerExit", body);
            Assert.Equal(second, player.AvailablePopup);
            Assert.Null(GameMgr.Instance.CurrentUpgradePopup);
            second.SendMessage("OnTriggerExit", body);
            Assert.Equal(PopupType.None, player.popupType);
        }

        [Fact]
        public void SavedProgressIsKeptAndRockEventsReachTheDepositorStack()
        {
            PPController.AddCoin(5);
            PPController.AddEnemy(3);
            // Two tanks plus one elite make 3, and `RemoveNPC` takes the total soldier count from
            // 3 to 2.
            PPController.AddSoldierCount(NPCType.Tank, 2);
            PPController.AddEliteSoldierCount(NPCType.Tank);
            PPController.RemoveNPC();
            PPController.SetBaseCompleteCount(4);
            Assert.Equal(5, PlayerPrefs.GetInt("Coin"));
            Assert.Equal(3, PPController.GetItem(PPKeys.EnemyCount));
            Assert.Equal(3, PPController.GetBothSoldierCount(NPCType.Tank));
            Assert.Equal(2, PPController.GetItem(PPKeys.TotalSoldier));
            Assert.Equal(4, PlayerPrefs.GetInt("BaseCompleted"));

            var depositor = Host.Create<PlayerRockDepositor>("Satchel");
            // Three brick objects give the stack its slots before it starts.
            Set(depositor, "bricks", new[] { new GameObject(), new GameObject(), new GameObject() });
            Host.Step(0.1f);
            // Depositing 4 and then using 1 leaves 3 saved rocks, and the stack index follows that
            // count to 3.
            PPController.BulkDepositRock(4);
            Host.Step(2f);
            PPController.UseRock();
            Host.Step(1f);

            Assert.Equal(3, PPController.GetRockCount());
            Assert.Equal(3, Get<int>(depositor, "index"));
        }
    }
}
