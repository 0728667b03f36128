using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ScriptableObjects;
using TMPro;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    public class UpgradeTests : SceneTest
    {
        private static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

        private static void Set(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        private class Hut : ALife
        {
            public override void OnHealthChange() { }
        }

        private const string Yes = "tap UI/PurchaseConfirmation OnYesPressed";

        // A saved game with these coins; the player walks into the building's zone and opens its popup from the HUD.
        private static void OpenBuilding(int coins, string zone)
        {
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

            Play("tap UI/PurchaseConfirmation OnNoPressed", Yes);
            Assert.Equal((400, 1), (Coins, PlayerData.Save.towerDamageLevel));

            Play("tap UI/Blacksmith OnDamageLevelUpPressed", Yes, "tap UI/Blacksmith OnArmorLevelUpPressed", Yes);
            Assert.Equal((200, 2, 2), (Coins, PlayerData.Save.towerDamageLevel, PlayerData.Save.towerArmorLevel));
            Assert.Equal("DAMAGE\nLvl 2 250", Text("UI/Blacksmith/damageLevelText") + " " + Text("UI/Blacksmith/damagePrice"));

            Play("tap UI/Blacksmith OnDamageLevelUpPressed", Yes);
            Assert.Equal((200, 2), (Coins, PlayerData.Save.towerDamageLevel));
            Assert.False(Find<IPopup>("UI/PurchaseConfirmation").IsOpen);
        }

        [Fact]
        public void BlacksmithArmorUpgradeToMaxShowsMaxAndFadesTheHolders()
        {
            PlayerData.Save.towerDamageLevel = Const.MAX_TOWER_DAMAGE;
            PlayerData.Save.towerArmorLevel = Const.MAX_TOWER_ARMOR - 1;
            OpenBuilding(5000, "Blacksmith");
            Play("tap UI/Blacksmith OnArmorLevelUpPressed", Yes, "tap UI/Blacksmith OnDamageLevelUpPressed", Yes);

            Assert.Equal(4000, Coins);
            foreach (var side in new[] { "damage", "armor" })
            {
                Assert.Equal("MAX", Text($"UI/Blacksmith/{side}Price"));
                Assert.Equal(0.6f, Find<CanvasGroup>($"UI/Blacksmith/{side}Holder").alpha);
                Assert.False(Find<CanvasGroup>($"UI/Blacksmith/{side}Holder").blocksRaycasts);
            }
        }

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
            PlayerData.Save.curPopupADCount = 4;
            OpenBuilding(0, "Hospital");
            Play("tap UI/Hospital ClosePopup");
            Assert.Equal(6, PlayerData.Save.curPopupADCount);
            Assert.DoesNotContain(logs, l => l.Contains("interstitial"));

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

            Play("tap UI/BarrackShieldman OnButtonPressed", Yes, "tap UI/BarrackShieldman OnButtonPressed", Yes);
            Assert.Equal((20, 1), (Coins, PPController.GetSoldierCount(NPCType.Shieldman)));

            Play("tap UI/BarrackShieldman OnAdButtonPressed");
            Assert.Equal("6", Text("UI/BarrackShieldman/counterText"));
        }

        [Fact]
        public void AutoMinerFillsItsTrolleyUnloadsItAndStoresBricksUntilFull()
        {
            PlayerPrefs.SetInt("AutoMinerBrick", 28);
            Scene.Build();
            var load = Host.Find("Track/Trolley/Bricks").transform;
            // The scene's load unloads one brick per 0.5 s clip, then 5 bricks a second fill it.
            foreach (var (seconds, count) in new[] { (0.7f, 1), (0.4f, 0), (0.4f, 2) })
            {
                Play($"wait {seconds}");
                Assert.Equal(count, load.childCount);
            }

            Play("enter AutoMiner Trolley/Bricks/Brick(Clone)", "wait 1.2");
            Assert.Equal("29 / 30", Text("AutoMiner/brickCountText"));
            Assert.Equal(29, PlayerPrefs.GetInt("AutoMinerBrick"));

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
            OpenBuilding(150, "AutoMiner");
            Assert.Equal("30 300 100 Lvl 1", string.Join(" ", new[] { "capacityText", "perMinText", "priceText", "levelText" }.Select(t => Text("UI/AutoMiner/" + t))));

            Play("tap UI/AutoMiner OnButtonPressed", Yes, "tap UI/AutoMiner OnButtonPressed", Yes);

            Assert.Equal((50, 1), (Coins, PPController.GetItem(PPKeys.AutoMineLevel)));
            Assert.Equal(1, GameManager.Instance.Info.baseUpgradeCount);
            Assert.Equal("200 Lvl 2", Text("UI/AutoMiner/priceText") + " " + Text("UI/AutoMiner/levelText"));
        }

        [Fact]
        public void BaseInfoPopupNamesTheBuiltBaseAndFinishesItOnClose()
        {
            var started = 0;
            System.Action<int> onStart = _ => started++;
            GLOBALS.AddCallback(Const.START_GAME_CALLBACK, onStart);
            Host.LoadScene(() =>
            {
                var hut = Host.Create<Hut>("Hut");
                hut.WBaseType = (int)BaseType.Hospital;
                hut.gameObject.AddComponent<PopupInfo>().desc = "Heals.";
                var gc = Host.Create<GameController>("Game");
                gc.BaseSpacesController = Host.Create<BaseSpacesController>("Spaces");
                gc.PlayerBase = Host.Create<PlayerBase>("Main");
            });
            var cannon = Field<GameObject>(GameController.Instance().PlayerBase, "cannon");
            cannon.SetActive(false);
            var popup = Host.Create<BaseInfoPopup>("BaseInfo");

            EventsController.RaiseBaseCreateEvent((int)BaseType.Hospital);
            Assert.Equal("HOSPITAL Heals.", Field<TMP_Text>(popup, "title").text + " " + Field<TMP_Text>(popup, "info").text);
            popup.ClosePopup();
            Assert.False(popup.gameObject.activeSelf);
            Assert.False(cannon.activeSelf);

            popup.gameObject.SetActive(true);
            EventsController.RaiseBaseCreateEvent((int)BaseType.PlayerTownHall);
            popup.ClosePopup();
            GLOBALS.RemoveCallback(Const.START_GAME_CALLBACK, onStart);
            Assert.True(cannon.activeSelf);
            Assert.Equal(1, PPController.GetCompleteBaseCount());
            Assert.Equal(2, started);
        }

        [Fact]
        public void BaseZoneOffersItsPopupToThePlayerInside()
        {
            Host.LoadScene(() => Host.Create<GameMgr>("GameMgr"));
            var player = Host.Create<Player>("Player");
            player.tag = BattleLand.Tag.Player;
            var body = player.gameObject.AddComponent<BoxCollider>();
            var first = Host.Create<BaseUpgradePopup>("A");
            var second = Host.Create<BaseUpgradePopup>("B");
            GameMgr.Instance.CurrentUpgradePopup = null;

            first.SendMessage("OnTriggerEnter", body);
            second.SendMessage("OnTriggerEnter", body);
            Assert.Equal(second, player.AvailablePopup);
            Assert.Equal(PopupType.Base, player.popupType);
            Assert.Equal(first, GameMgr.Instance.CurrentUpgradePopup);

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
            Set(depositor, "bricks", new[] { new GameObject(), new GameObject(), new GameObject() });
            Host.Step(0.1f);
            PPController.BulkDepositRock(4);
            Host.Step(2f);
            PPController.UseRock();
            Host.Step(1f);

            Assert.Equal(3, PPController.GetRockCount());
            Assert.Equal(3, Field<int>(depositor, "index"));
        }
    }
}
