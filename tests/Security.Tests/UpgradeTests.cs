using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    public class UpgradeTests : SceneTest
    {
        private static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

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
    }
}
