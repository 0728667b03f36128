/*
 * Tests the boost shop, the store's billing and virtual currency, the skin popup and the win chest
 * by driving scenes through `Host`, `Scene` and scripted `Play` commands. Each test starts from
 * its constructor, which marks ads as ready and clears the store's static billing connection, so
 * no purchase carries over between tests. Fields set by `BuildShop` (`shop`, `store`, `frames`)
 * hold the objects the boost and billing tests inspect. Reflection helpers reach private fields,
 * both to wire the shop's buttons and to read back sprites, buttons and animators the game keeps
 * private.
 */
using System.Linq;
using System.Reflection;
using _Project.Scripts.Boost;
using _Project.Scripts.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Security.Tests
{
    public class ShopTests : SceneTest
    {
        /// <summary>
        /// Covers public and non-public instance fields, so `Set` and `Get` reach private
        /// serialized fields; a name that matches no field makes `GetField` return null and the
        /// call throws.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private static void Set(object target, string name, object value) => target.GetType().GetField(name, Any).SetValue(target, value);

        private static T Get<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        public ShopTests()
        {
            // With both flags true, the rewarded video behind `UnlockAd` can complete inside a
            // test.
            AdManager.IsRewardedReady = AdManager.IsInterstitialReady = true;
            // The billing connection is static, as in the game: each test starts a fresh store.
            typeof(Store).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        // Shop and store.
        private ShopUI shop;
        /// <summary>
        /// The store built by `BuildShop`; purchase state is also checked through its static
        /// members, such as `Store.isRemoveAd`.
        /// </summary>
        private Store store;
        /// <summary>
        /// One frame per boost button; each is its button's `targetGraphic`, so its sprite shows
        /// whether that boost is selected.
        /// </summary>
        private Image[] frames;

        /// <summary>
        /// Builds only what the shop needs: UI, game, camera and shop-button objects, a store with
        /// one virtual "hat" priced 30 coins and one "pack" granting 500 coins, and a shop popup
        /// with two boost buttons. `buttons`, `buySkins` and `icons` each get two entries, so every
        /// boost index has a button, a buy object and an icon slot.
        /// </summary>
        private void BuildShop()
        {
            Host.LoadScene(() =>
            {
                var ui = Host.Create<UIManager>("UI");
                Host.Create<GameManager>("GM");
                Host.Create<CameraController>("Cameras");
                Host.Create<ShopButtonPoint>("ShopPoint");
                store = Host.Create<Store>("Store");
                store.nonConsumableProducts = new[] { new NonConsumableProduct { id = "hat", currencyType = CurrencyType.VIRTUAL, price = 30, virtualCurrencyID = Coin } };
                store.consumableProducts = new[] { new ConsumableProduct { id = "pack", balance = 500, virtualCurrencyID = Coin } };
                shop = Host.Create<ShopUI>("Shop", ui.transform);
                shop.popupType = PopupType.SHOP;
                var buttons = new[] { Host.Create<Image>("Boost0", shop.transform), Host.Create<Image>("Boost1", shop.transform) };
                frames = buttons.Select(b => Host.Create<Image>("Frame", b.transform)).ToArray();
                // Adds the `Button` after its frame exists so `targetGraphic` points at the frame
                // the assertions read.
                Set(shop, "buttons", buttons.Select((b, i) => { var button = b.gameObject.AddComponent<Button>(); button.targetGraphic = frames[i]; return button; }).ToArray());
                Set(shop, "buySkins", new[] { new GameObject("Buy0"), new GameObject("Buy1") });
                Set(shop, "icons", new Sprite[2]);
            });
        }

        [Fact]
        public void ShopSelectsTheSavedBoostAndUnlocksOneByVideo()
        {
            // Saved before the scene loads, so the shop reads it when it first starts; button
            // index 1 stands for `(BoostType)2` and index 0 for `DOUBLE_IMPACT`.
            BoostManager.Instance.SelectedBoostType = (BoostType)2;
            BuildShop();
            Sprite on = Get<Sprite>(shop, "selected"), off = Get<Sprite>(shop, "deselected");
            // One step lets the shop run its start-up and paint the frames.
            Host.Step(0.1f);
            Assert.Equal(new[] { off, on }, frames.Select(f => f.sprite));

            shop.SelectSkin(0);
            Assert.Equal(new[] { on, off }, frames.Select(f => f.sprite));
            Assert.Equal(BoostType.DOUBLE_IMPACT, BoostManager.Instance.SelectedBoostType);

            // Unlocking by video also selects that boost and hides the shop button at
            // `ShopButtonPoint`.
            shop.UnlockAd(1);
            Assert.Equal((BoostType)2, BoostManager.Instance.SelectedBoostType);
            Assert.False(Get<GameObject>(Object.FindObjectsByType<ShopButtonPoint>(FindObjectsSortMode.None)[0], "shopButton").activeSelf);
        }

        // The billing stand-in answers unpaid; only the test's own call pays.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RemoveAdsIsOwnedOnlyWhenThePurchaseIsPaid(bool paid)
        {
            BuildShop();
            shop.Open();
            var button = Get<CanvasGroup>(shop, "removeAdButton");

            // The purchase is only requested here; the `paid` case completes it itself, and the
            // unpaid case leaves it pending.
            shop.RemoveAds();
            Host.Step(0.1f);
            if (paid)
                Assert.True(StandInStoreController.TestCompletePurchase(Store.DEFAULT_REMOVE_AD));

            // Ownership shows in four places that must agree: the static flag,
            // `IsPurchasedRemoveAd`, the saved "REMOVE_AD" key and the remove-ads button, which
            // stays clickable only while unowned.
            Assert.Equal(paid, Store.isRemoveAd);
            Assert.Equal(paid, store.IsPurchasedRemoveAd());
            Assert.Equal(paid ? 1 : 0, PlayerPrefs.GetInt("REMOVE_AD"));
            Assert.Equal(!paid, button.interactable);
        }

        private const string Coin = Store.DEFAULT_VIRTUAL_CURENCY;

        [Fact]
        public void StoreKeepsItsVirtualCurrencyAsTheCoinCount()
        {
            BuildShop();
            Host.Step(0.1f);
            // Worked numbers: 20 coins cannot pay the 30-coin hat, so the first `Buy` fails;
            // another 20 makes 40, the second `Buy` succeeds and leaves 10.
            Store.GiveProduct(Coin, 20);
            Store.Buy("hat");
            Assert.False(store.IsPurchased("hat"));
            Store.GiveProduct(Coin, 20);
            Store.Buy("hat");
            Assert.True(store.IsPurchased("hat"));
            Assert.Equal(10, Store.GetBalance(Coin));

            // Completing the consumable "pack" adds its 500 to the remaining 10, and `Coins` must
            // read that same 510, proving the coin count and the store balance are one value.
            Assert.True(StandInStoreController.TestCompletePurchase("pack"));
            Assert.Equal(510, Coins);
            Assert.NotNull(Store.GetProductMetaData("pack"));
        }

        // Skins.
        private static string[] SkinTexts() => Enumerable.Range(0, 3).Select(i => Find<Text>($"UI/Skins/Skin{i}/Price").text).ToArray();

        [Fact]
        public void UnownedSkinIsAskedUnlockedByVideoSelectedAndPutOnWhenTheShopCloses()
        {
            // Skin 1 starts unowned, so selecting it asks for a video; the confirmation is still
            // closed at 1.4 s and open by 1.6 s, on top of the skins popup, which stays open.
            Scene.Build();
            Play("tap UI/Skins ShowPopup", "tap UI/Skins SelectSkin 1", "wait 1.4");
            Assert.NotNull(AudioManager.Instance.transform.Find("Sfx"));
            var confirmation = Find<IPopup>("UI/PurchaseConfirmation");
            Assert.False(confirmation.IsOpen);
            Play("wait 0.2");
            Assert.True(confirmation.IsOpen && Find<IPopup>("UI/Skins").IsOpen);
            Assert.Equal("SKIN 1", Text("UI/PurchaseConfirmation/question"));

            // Saying yes unlocks skin 1 by video, saves "HeroSkin1Owned" and relabels it "Select",
            // while the still-unowned skins 0 and 2 keep "VIDEO".
            Play("tap UI/PurchaseConfirmation OnYesPressed");
            Assert.Equal(new[] { "VIDEO", "Select", "VIDEO" }, SkinTexts());
            Assert.Equal(1, PlayerPrefs.GetInt("HeroSkin1Owned"));

            // The skin is only put on when the shop closes: mirror points move to x 0.1, the model
            // scales to 1.1, the material and animator come from `skinInfos[1]`, skin 0's animator
            // is switched off and the weapon points are parented to the new hands.
            Play("tap UI/Skins SelectSkin 1", "tap UI/Skins ClosePopup");
            var selector = Find<SkinSelector>("Player/Model");
            var infos = Get<SkinInfo[]>(selector, "skinInfos");
            Assert.Equal(new[] { 0.1f, 0.1f, 0.1f }, new[] { "gunPointMirror", "jackHammerMirror", "armorMirrorPoint" }.Select(m => Get<MirrorTransform>(selector, m).transform.localPosition.x));
            Assert.Equal(new Vector3(0.1f, 0, -5), Find<PlayerWeaponController>("Player").GunPoint.localPosition);
            Assert.Equal(Vector3.one * 1.1f, selector.transform.localScale);
            Assert.Same(infos[1].SkinMat.material, selector.GetComponent<MeshRenderer>().material);
            Assert.Same(infos[1].animator, Find<PlayerController>("Player").animator);
            Assert.Same(infos[1].animator, Find<PlayerWeaponController>("Player").animator);
            Assert.False(infos[0].animator.gameObject.activeSelf);
            var hands = infos[1].animator.GetComponent<SkinChanger>();
            Assert.Same(hands.rightHand, Get<MirrorTransform>(selector, "gunPointMirror").transform.parent);
            Assert.Same(hands.leftHand, Get<MirrorTransform>(selector, "jackHammerMirror").transform.parent);
            Assert.True(Get<ParticleSystem>(PlayerHero.Instance, "transitionParticle").isPlaying);
        }

        [Fact]
        public void SkinPopupMarksOwnedSkinsAndANoBuysNothing()
        {
            PlayerPrefs.SetInt("HeroSkin0Owned", 1);
            PlayerPrefs.SetInt("HeroSkin1Owned", 1);
            Scene.Build();
            Play("tap UI/Skins ShowPopup");
            Assert.Equal(new[] { "Selected", "Select", "VIDEO" }, SkinTexts());

            Play("tap UI/Skins SelectSkin 1");
            Assert.Same(Find<Renderer>("SkinOption 1").material, Find<Renderer>("Player_Skin").material);

            // Refusing skin 2 must leave neither an owned key nor changed labels.
            Play("tap UI/Skins SelectSkin 2", "wait 2", "tap UI/PurchaseConfirmation OnNoPressed");
            Assert.False(PlayerPrefs.HasKey("HeroSkin2Owned"));
            Assert.Equal(new[] { "Selected", "Select", "VIDEO" }, SkinTexts());
        }

        // The chest shown at the win opens when the player reaches it; its animation event credits 100 coins,
        // and the win stands: reaching home then opens the level's reward.
        [Fact]
        public void TheChestShownAtTheWinOpensWhenReachedAndCreditsOneHundred()
        {
            Scene.Build();
            Win();
            var chest = Find<WinChest>("EnemyBase/Chest");
            Assert.True(chest.gameObject.activeSelf && Host.Find("UI/chestMarker").activeSelf);
            Assert.Equal(GameState.Win, GameManager.currentGameState);

            // The stick walks the player to the chest; reaching it sets the animator's "Open" flag
            // and hides the marker.
            Play("stick 1 -0.4", "wait 1", "stick 0 0", "wait 0.1");
            Assert.True(Get<Animator>(chest, "animator").GetBool("Open"));
            Assert.False(Host.Find("UI/chestMarker").activeSelf);
            // The coins are not credited at once: half a second after the animation event the
            // count is still 0, and 1.5 s later it equals `WinChest.CoinEarned`.
            Play("anim EnemyBase/Chest/Model ChestOpenEvent", "wait 0.5");
            Assert.Equal((0, GameState.Win), (Coins, GameManager.currentGameState));
            Play("wait 1.5");
            Assert.Equal(WinChest.CoinEarned, Coins);
            Play("enter PlayerBase Player");
            Assert.Equal("+1000", Text("UI/RewardCoins/earned"));
        }
    }
}
