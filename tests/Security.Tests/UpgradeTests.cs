using System.Collections.Generic;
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

        private static string Text(object popup, params string[] names) =>
            string.Join(" ", System.Array.ConvertAll(names, n => Field<TMP_Text>(popup, n).text));

        private static void Answer() => EventsController.RaiseSendMsgEvent("Y", SendMsgType.SEND_MSG_COMMON);

        private static Transform Slots(Transform parent, int count, bool active)
        {
            var root = new GameObject().transform;
            root.SetParent(parent);
            for (int i = 0; i < count; i++)
                new GameObject().transform.SetParent(root);
            foreach (Transform slot in root)
                slot.gameObject.SetActive(active);
            return root;
        }

        private class Hut : ALife
        {
            public override void OnHealthChange() { }
        }

        private static BlackSmithPopupUI OpenBlacksmith(int coins)
        {
            PPController.AddCoin(coins);
            var ui = Host.Create<UIManager>("UI");
            var popup = Host.Create<BlackSmithPopupUI>("Blacksmith", ui.transform);
            popup.ShowPopup();
            return popup;
        }

        [Fact]
        public void BlacksmithDamageUpgradePaysThePriceAndRaisesTheLevel()
        {
            var popup = OpenBlacksmith(1000);
            var price = GLOBALS.TowerInfo.GetUpgradeDamagePrice();

            popup.OnDamageLevelUpPressed();
            EventsController.RaiseSendMsgEvent("Y", SendMsgType.SEND_MSG_COMMON);

            Assert.Equal(1000 - price, PPController.GetItem(PPKeys.Coin));
            Assert.Equal(2, PlayerData.Save.towerDamageLevel);
            Assert.Equal("DAMAGE\nLvl 2", Field<TMP_Text>(popup, "damageLevelText").text);
        }

        [Fact]
        public void BlacksmithWithTooFewCoinsChangesNothing()
        {
            var popup = OpenBlacksmith(10);

            popup.OnDamageLevelUpPressed();
            EventsController.RaiseSendMsgEvent("Y", SendMsgType.SEND_MSG_COMMON);

            Assert.Equal(10, PPController.GetItem(PPKeys.Coin));
            Assert.Equal(1, PlayerData.Save.towerDamageLevel);
            Assert.Equal("DAMAGE\nLvl 1", Field<TMP_Text>(popup, "damageLevelText").text);
        }

        [Fact]
        public void BlacksmithArmorUpgradeToMaxShowsMaxAndFadesTheHolders()
        {
            PlayerData.Save.towerDamageLevel = Const.MAX_TOWER_DAMAGE;
            PlayerData.Save.towerArmorLevel = Const.MAX_TOWER_ARMOR - 1;
            var popup = OpenBlacksmith(5000);
            popup.OnArmorLevelUpPressed();
            Answer();
            popup.OnDamageLevelUpPressed();
            Answer();

            Assert.Equal(4000, PPController.GetItem(PPKeys.Coin));
            foreach (var side in new[] { "damage", "armor" })
            {
                Assert.Equal("MAX", Text(popup, side + "Price"));
                Assert.Equal(0.6f, Field<CanvasGroup>(popup, side + "Holder").alpha);
                Assert.False(Field<CanvasGroup>(popup, side + "Holder").blocksRaycasts);
            }
        }

        private static HospitalPopupUI OpenHospital(int coins, int level, int adCount)
        {
            AdManager.IsInterstitialReady = true;
            Store.isRemoveAd = false;
            PPController.AddCoin(coins);
            PlayerData.Save.hospitalLevel = level;
            PlayerData.Save.curPopupADCount = adCount;
            Host.LoadScene(() =>
            {
                var gc = Host.Create<GameController>("Game");
                gc.ADController = Host.Create<ADController>("Ads", gc.transform);
                Host.Create<AdBanner>("Banner", gc.ADController.transform).position = AdPosition.TopRight;
            });
            var popup = Host.Create<HospitalPopupUI>("Hospital");
            popup.ShowPopup();
            return popup;
        }

        [Theory]
        [InlineData(1, 850, 2, "300")]
        [InlineData(Const.MAX_HOSPITAL, 1000, Const.MAX_HOSPITAL, "MAX")]
        public void HospitalLevelUpPaysUntilMax(int level, int coinsAfter, int levelAfter, string price)
        {
            var popup = OpenHospital(1000, level, 0);

            popup.OnLevelUpPressed();
            Answer();

            Assert.Equal(coinsAfter, PPController.GetItem(PPKeys.Coin));
            Assert.Equal(levelAfter, PlayerData.Save.hospitalLevel);
            Assert.Equal(price, Text(popup, "levelPriceText"));
            Assert.Equal(0.5f, Field<CanvasGroup>(popup, "healHolder").alpha);
        }

        [Fact]
        public void HospitalOpensAndClosesCountTowardAnInterstitial()
        {
            var logs = new List<string>();
            Host.Logged += logs.Add;
            var popup = OpenHospital(0, 1, 4);
            popup.ClosePopup();
            Assert.Equal(6, PlayerData.Save.curPopupADCount);
            Assert.DoesNotContain(logs, l => l.Contains("interstitial"));

            popup.ShowPopup();
            Host.Logged -= logs.Add;

            Assert.Contains(logs, l => l.Contains("interstitial"));
            Assert.Equal(1, PlayerData.Save.curPopupADCount);
        }

        [Fact]
        public void BarracksBuysSoldiersForCoinsAndForAnAd()
        {
            AdManager.IsRewardedReady = true;
            PPController.AddCoin(120);
            var popup = Host.Create<BarrackPopupUI>("Barrack");
            popup.npcType = NPCType.Sniper;
            Set(popup, "basePrice", 100);
            popup.ShowPopup();
            Assert.Equal("SNIPER 0 100", Text(popup, "title", "counterText", "priceText"));

            for (int i = 0; i < 2; i++)
            {
                popup.OnButtonPressed();
                Answer();
            }
            Assert.Equal(20, PPController.GetItem(PPKeys.Coin));
            Assert.Equal("1", Text(popup, "counterText"));

            popup.OnAdButtonPressed();
            Assert.Equal("6", Text(popup, "counterText"));
        }

        private static AutoMiner MinerScene(int savedBricks)
        {
            PlayerPrefs.SetInt("AutoMinerBrick", savedBricks);
            AutoMiner miner = null;
            Host.LoadScene(() =>
            {
                Host.Create<GameManager>("Game");
                Host.Create<AudioManager>("Audio");
                Host.Create<ItemController>("Items");
                Host.Create<UpgradeHandler>("Upgrades").autoTurret.timeToCompleteTurret = 10;
                Set(Host.Create<ResourceManager>("Res"), "woodClips", new[] { AudioClip.Create("wood", 1, 1, 2, false) }); // 0.5 s
                Host.Create<CameraManager>("Cams").CurrentCamera = Host.Create<Camera>("Camera");
                var brick = new GameObject { tag = "Brick" };
                brick.AddComponent<Brick>();
                brick.AddComponent<BoxCollider>();
                Set(Host.Create<PoolManager>("Pool"), "pools", new List<PoolManager.Pool>
                {
                    new PoolManager.Pool { type = ItemType.Brick, prefab = brick },
                    new PoolManager.Pool { type = ItemType.MiniBrick, prefab = new GameObject() }
                });
                miner = Host.Create<AutoMiner>("Miner");
                miner.brickCreateRate = 5;
                var trolley = new GameObject("Trolley").transform;
                trolley.SetParent(new GameObject("Track").transform);
                Set(miner, "trolley", trolley);
                Set(miner, "trolleyBricksRoot", Slots(trolley, 3, true));
                Set(miner, "storeBricksRoot", Slots(miner.transform, 30, false));
            });
            return miner;
        }

        [Fact]
        public void AutoMinerFillsItsTrolleyUnloadsItAndStoresBricksUntilFull()
        {
            var miner = MinerScene(28);
            var load = Field<Transform>(miner, "trolleyBricksRoot");
            // The scene's load leaves one brick per 0.5 s clip, then 5 bricks a second fill it.
            foreach (var (seconds, count) in new[] { (0.7f, 1), (0.4f, 0), (0.4f, 2) })
            {
                Host.Step(seconds);
                Assert.Equal(count, load.childCount);
            }

            foreach (Transform brick in load)
                miner.SendMessage("OnTriggerEnter", brick.GetComponent<Collider>());
            Host.Step(1.2f);
            Assert.Equal("29 / 30", Text(miner, "brickCountText"));
            Assert.Equal(29, PlayerPrefs.GetInt("AutoMinerBrick"));

            miner.SendMessage("OnTriggerEnter", new GameObject { tag = "Brick" }.AddComponent<BoxCollider>());
            Host.Step(1.5f);
            Assert.Equal("30 / 30", Text(miner, "brickCountText"));
            for (int i = 0; i < 20; i++)
            {
                Host.Step(0.1f);
                Assert.Equal(0, load.childCount);
            }
        }

        [Fact]
        public void AutoMinePopupShowsTheMinerAndUpgradesForCoins()
        {
            var miner = MinerScene(0);
            miner.autoMinerCapacity = 30;
            PPController.AddCoin(150);
            var popup = Host.Create<AutoMinePopupUI>("AutoMine");
            popup.ShowPopup();
            Assert.Equal("30 300 100 Lvl 1", Text(popup, "capacityText", "perMinText", "priceText", "levelText"));

            for (int i = 0; i < 2; i++)
            {
                popup.OnButtonPressed();
                Answer();
            }

            Assert.Equal(50, PPController.GetItem(PPKeys.Coin));
            Assert.Equal(1, PPController.GetItem(PPKeys.AutoMineLevel));
            Assert.Equal(1, GameManager.Instance.Info.baseUpgradeCount);
            Assert.Equal("200 Lvl 2", Text(popup, "priceText", "levelText"));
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
            Assert.Equal("HOSPITAL Heals.", Text(popup, "title", "info"));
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
