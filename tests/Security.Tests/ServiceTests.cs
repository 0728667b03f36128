/*
 * Checks the settings panel, the rate popup, the consent popup, the tutorial manager, the
 * return-home marker, the debug log and the spinning props. Some tests play the example scene
 * through Play. Others create single components with Create, raise EventsController's static
 * events directly and move the clock with Step. Saved state is read and written through
 * PlayerPrefs (GetInt, SetString, HasKey). Opening a link shows up as a "[device] open URL" line
 * in the host log, which the log list collects. F, G and S reach private and static fields by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using _Project.Scripts.GamePlay.Services;
using Custom_Debug_Log.Scripts;
using Service;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static EventsController;
using static UnityEngine.Host;
using static UnityEngine.PlayerPrefs;

namespace Security.Tests
{
    public class ServiceTests : SceneTest, IDisposable
    {
        private readonly List<string> log = new List<string>();

        /// <summary>
        /// xUnit makes one instance per test, so each test gets its own log list. Dispose removes
        /// the subscription from the static event.
        /// </summary>
        public ServiceTests() => Logged += log.Add;

        public void Dispose() => Logged -= log.Add;

        // Instance, static, public and private.
        private static FieldInfo F(Type t, string n) => t.GetField(n, (BindingFlags)60);
        /// <summary>
        /// G and S work on the object's runtime type. F is also used with typeof and a null target
        /// for static fields.
        /// </summary>
        private static T G<T>(object o, string n) => (T)F(o.GetType(), n).GetValue(o);
        private static void S(object o, string n, object v) => F(o.GetType(), n).SetValue(o, v);

        // The settings button shows and hides the panel; each toggle, pressed twice, stops and starts the music or
        // unmutes and mutes the sounds, shows its state and saves it; the panel's privacy button opens the policy.
        [Fact]
        public void SettingsTogglesTheMusicAndTheSoundsAndSavesThem()
        {
            Scene.Build();
            var panel = Find<CanvasGroup>("UI/Settings/canvasGroup");
            Play("wait 0.1");
            // After 0.1 s the settings panel is fully transparent and lets clicks through.
            Assert.Equal((0f, false), (panel.alpha, panel.blocksRaycasts));
            Play("click UI/SettingsButton");
            Assert.Equal((1f, true, true), (panel.alpha, panel.interactable, panel.blocksRaycasts));

            var music = Find<ToggleButton>("UI/Settings/IsMusic");
            var image = music.GetComponent<Image>();
            var audio = AudioManager.Instance;
            Play("click UI/Settings/IsMusic");
            // The first music click starts the music, saves 1, shows the on sprite at full alpha.
            // The second stops it, saves 0, and shows the off sprite at alpha 49/255.
            Assert.Equal((true, 1, music.toggleOn, 1f), (audio.bgMusic.isPlaying, GetInt("IsMusic"), image.sprite, image.color.a));
            Play("click UI/Settings/IsMusic");
            Assert.Equal((false, 0, music.toggleOff, 49 / 255f), (audio.bgMusic.isPlaying, GetInt("IsMusic"), image.sprite, image.color.a));
            Play("click UI/Settings/IsSound");
            // The first sound click unmutes and saves 1. The second mutes again and saves 0.
            Assert.Equal((false, 1), (audio.buttonAS.mute, GetInt("IsSound")));
            Play("click UI/Settings/IsSound");
            Assert.Equal((true, 0), (audio.buttonAS.mute, GetInt("IsSound")));

            // The privacy popup opens on its own shortly after start (see ConsentOpens), so it is
            // closed before the privacy button is pressed.
            Play("tap UI/Privacy ClosePrivacyPolicyPopUP");
            Play("click UI/Settings/PrivacyButton");
            Assert.True(Find<PrivacyPolicyUI>("UI/Privacy").isOpen);
            Play("click UI/SettingsButton");
            Assert.Equal(0f, panel.alpha);
        }

        /// <summary>
        /// RATE_SHOW_COUNT is static and survives between tests, so it is reset before the popup is
        /// made. The rate popup then shows after 3 levels.
        /// </summary>
        private static Rate MakeRate()
        {
            F(typeof(Rate), "RATE_SHOW_COUNT").SetValue(null, 0);
            var rate = Create<Rate>("Rate");
            S(rate, "m_AfterNumOfLevelShowRateUs", 3);
            return rate;
        }

        // The end of a new player's first level asks for a rating; rating opens the store once and the popup
        // never comes again.
        [Fact]
        public void TheLevelsEndAsksForARatingAndRatingOpensTheStoreOnce()
        {
            // Same static reset as in MakeRate, done before the scene builds its own rate popup.
            F(typeof(Rate), "RATE_SHOW_COUNT").SetValue(null, 0);
            Scene.Build();
            Win();
            Play("enter PlayerBase Player", "enter UI/RewardCoins/Wheel/Arrow UI/RewardCoins/Wheel/Tile1", "tap UI/RewardCoins/Wheel SelectMultiplier",
                "tap UI/RewardCoins OnTakeRewardPressed");
            // The half-second wait lets the rate canvas come up after the reward is taken.
            Play("wait 0.5");
            var rate = Find<Rate>("UI/Rate");
            Assert.True(rate.isOpen && G<Canvas>(rate, "m_Canvas").enabled);

            Play("click UI/Rate/m_RateButton");
            Play("wait 0.5");
            // Exactly one store link is opened, and it carries the app's identifier.
            Assert.Single(log, "[device] open URL https://play.google.com/store/apps/details?id=" + Application.identifier);
            Assert.Equal((true, false, false), (rate.IsAlreadyRated(), G<Canvas>(rate, "m_Canvas").enabled, rate.isOpen));
            // Once rated, the popup is never due again.
            Assert.False(rate.CheckForRating());
        }

        [Theory]
        [InlineData(true, 73, true)]
        [InlineData(true, 60, false)]
        [InlineData(false, 73, false)]
        [InlineData(false, 72 * 3600 + 5, true)]
        public void RatePopupOpensDailyAfterSeventyTwoHours(bool debug, int secondsAgo, bool shown)
        {
            // The last-shown time is saved as the string form of DateTime.ToBinary, secondsAgo
            // before now.
            SetString("DAILY_RATE_TIME", DateTime.Now.AddSeconds(-secondsAgo).ToBinary().ToString());
            var rate = MakeRate();
            rate.debug = debug;
            Assert.Equal(shown, rate.CheckForRating());
            Step(0.5f);
            Assert.Equal(shown, G<Canvas>(rate, "m_Canvas").enabled);
            // Debug mode is dismissed through the cancel button, normal mode through the close
            // button. Either way, afterwards the canvas is hidden and the popup is no longer due.
            G<Button>(rate, debug ? "m_CancleButton" : "m_CloseButton").onClick.Invoke();
            Step(0.5f);
            Assert.False(G<Canvas>(rate, "m_Canvas").enabled || rate.CheckForRating());
        }

        // The consent (the privacy popup) opens when the ads have started; its links open their addresses.
        [Fact]
        public void ConsentOpensThePrivacyPopupWhenTheAdsStart()
        {
            Scene.Build();
            // Nothing is shown until the clock has moved.
            Assert.False(GDPRService.Instance.IsShown());
            Play("wait 0.1");
            var privacy = Find<PrivacyPolicyUI>("UI/Privacy");
            // After 0.1 s the privacy canvas is up with the test popup on and the release popup
            // off.
            Assert.Equal((true, true, true, false), (GDPRService.Instance.IsShown(), G<GameObject>(privacy, "canvas").activeSelf,
                G<GameObject>(privacy, "testPopup").activeSelf, G<GameObject>(privacy, "releasePopup").activeSelf));
            Play("tap UI/Privacy GOTOPrivacyPolicyLink");
            Play("tap UI/Privacy GoToTermsOfService");
            // Both links open PRIVACY_POLICY, so the same line is logged twice.
            Assert.Equal(2, log.FindAll(l => l == "[device] open URL " + PrivacyPolicyUI.PRIVACY_POLICY).Count);
            Play("tap UI/Privacy ClosePrivacyPolicyPopUP");
            Assert.False(GDPRService.Instance.IsShown() || G<GameObject>(privacy, "canvas").activeSelf);
        }

        /// <summary>
        /// A camera tagged MainCamera, for Camera.main, and an inactive player bound in Ioc.
        /// </summary>
        private static void PlayerCamera()
        {
            new GameObject("Cam", typeof(Camera)).tag = "MainCamera";
            var player = new GameObject("Player");
            player.SetActive(false);
            Ioc.BindToInstance(player.AddComponent<PlayerController>());
        }

        private static ReturnHomeMarker Marker(string name)
        {
            var marker = Create<ReturnHomeMarker>(name);
            // The marker gets a 1080 by 1920 RectTransform, and its home icon gets an Image whose
            // sprite the tutorial sets.
            marker.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
            marker.homeIcon.gameObject.AddComponent<Image>();
            return marker;
        }

        /// <summary>
        /// Saves the starting tutorial step and the GameManager's first-round flag before the
        /// manager is created. The blacksmith gets a Buy button child, and a miner is placed under
        /// a home BaseController. A 0.02 s step follows before events are raised.
        /// </summary>
        private static TutorialManager Tutorial(int state, bool firstRound)
        {
            SetInt("tutorialState", state);
            Create<GameManager>("GM").firstRound = firstRound;
            var tm = Create<TutorialManager>("Tutorial");
            var smith = Create<BlackSmithPopupUI>("Smith");
            new GameObject("Buy", typeof(Button)).transform.SetParent(smith.transform);
            S(tm, "blacksmithUI", smith);
            foreach (var m in new[] { "tutorialMarker", "enemyBaseMarker", "chestMarker" })
                S(tm, m, Marker(m));
            Create<MinerController>("Miner", Create<BaseController>("Home").transform);
            Step(0.02f);
            return tm;
        }

        [Fact]
        public void TutorialStepsFollowCoinsAndFullMinersAndRunTheirActions()
        {
            var tm = Tutorial(7, true);
            var text = G<TMP_Text>(tm, "tutorialText");
            RaiseAutoMinerFullEvent();
            // A full miner at step 7 moves both the tutorial and quest steps to 8.
            Assert.Equal((8, 8), (GetInt("tutorialState"), GetInt("QuestTutorialState")));
            Assert.Equal("return home for unloading the backpack", text.text);
            RaisePlayerGetCoinEvent(1, Vector3.zero);
            Assert.Equal(9, GetInt("tutorialState"));
            RaisePlayerGetCoinEvent(1, Vector3.zero);
            var smith = G<BlackSmithPopupUI>(tm, "blacksmithUI");
            // Two coins take the step from 8 through 9 to 10, and at 10 the blacksmith's Buy
            // button is disabled.
            Assert.Equal((10, false), (GetInt("tutorialState"), smith.GetComponentInChildren<Button>().interactable));
            // At step 10 the arrow marker under key 15 is active, is a Marker, and shows the
            // interstitial icon.
            var arrow = G<Dictionary<int, GameObject>>(tm, "arrowMarker")[15];
            Assert.True(arrow.activeSelf && arrow.GetComponent<Marker>() != null);
            Assert.Same(G<Sprite>(tm, "interstIcon"), arrow.GetComponent<ReturnHomeMarker>().homeIcon.GetComponent<Image>().sprite);

            RaiseAutoMinerFullEvent();
            Assert.True(BaseController.Instance.GetComponentInChildren<MinerController>().IsAllowedForUnload);
            // A second full miner allows unloading, moves to step 11, and leaves the blacksmith
            // hidden.
            Assert.Equal((11, "Go to the Blacksmith", false), (GetInt("tutorialState"), text.text, smith.gameObject.activeSelf));
        }

        // A new player's first level is the tutorial's first round: reaching home is step 1, closes the bridge
        // and shows the enemy base's marker 2.6 s later.
        [Fact]
        public void ANewPlayersFirstRoundStartsTheTutorialAtHome()
        {
            Scene.Build();
            Play("wait 1", "enter PlayerBase Player");
            Assert.True(GameManager.Instance.firstRound);
            Assert.Equal((1, true), (GetInt("tutorialState"), Host.Find("TutorialManager/bridge").activeSelf));
            // 2.7 s is just past the 2.6 s delay before the enemy base marker shows.
            Play("wait 2.7");
            var enemy = Find<ReturnHomeMarker>("UI/enemyBaseMarker");
            Assert.True(enemy.gameObject.activeSelf);
            Assert.Same(Host.Find("TutorialManager/enemyBaseCollider").transform, enemy.target);
        }

        [Fact]
        public void TutorialIgnoresEventsAfterTheFirstRound()
        {
            Tutorial(7, false);
            RaiseAutoMinerFullEvent();
            RaisePlayerGetCoinEvent(1, Vector3.zero);
            // Outside the first round the step stays at 7 and no quest step is ever saved.
            Assert.Equal((7, false), (GetInt("tutorialState"), HasKey("QuestTutorialState")));
        }

        [Fact]
        public void TutorialMarkersFollowHomeWaveAttackAndTowerFall()
        {
            PlayerCamera();
            var tm = Tutorial(9, true);
            // The coin moves step 9 to 10, which brings up the arrow marker under key 15.
            RaisePlayerGetCoinEvent(1, Vector3.zero);
            var arrow = G<Dictionary<int, GameObject>>(tm, "arrowMarker")[15];
            var enemy = G<ReturnHomeMarker>(tm, "enemyBaseMarker").gameObject;
            // Reaching home sends the tutorial back to step 1 and shows the bridge.
            RaiseReachHomeEvent();
            Assert.Equal((1, true), (GetInt("tutorialState"), G<GameObject>(tm, "bridge").activeSelf));
            Step(2.7f);
            Assert.Same(G<Transform>(tm, "enemyBaseCollider"), enemy.GetComponent<ReturnHomeMarker>().target);
            // From here the enemy marker and the arrow take turns: wave start shows the arrow,
            // attack start the enemy marker, and the enemy town hall's fall the arrow again.
            Assert.Equal((true, false), (enemy.activeSelf, arrow.activeSelf));
            RaiseWaveStartEvent();
            Assert.Equal((false, true), (enemy.activeSelf, arrow.activeSelf));
            RaiseSendMsgEvent("", SendMsgType.AttackStarted);
            Assert.Equal((true, false), (enemy.activeSelf, arrow.activeSelf));
            RaiseEnemyTownHallFallEvent();
            Assert.Equal((false, true), (enemy.activeSelf, arrow.activeSelf));
            Assert.Same(G<Transform>(tm, "chestTarget"), G<ReturnHomeMarker>(tm, "chestMarker").target);
        }

        [Fact]
        public void ReturnHomeMarkerPointsAtItsTargetAndSwapsToHomeWhenNear()
        {
            PlayerCamera();
            var marker = Marker("Home");
            var reached = 0;
            marker.onReachedHome.AddListener(() => reached++);
            marker.target.position = new Vector3(50, 0, 100);
            marker.zDistance = 10;
            // The first SetMarkerTo(false) leaves the marker active. The one at the end, after
            // home was reached, hides it.
            marker.SetMarkerTo(false);
            Assert.True(marker.gameObject.activeSelf);
            marker.SetMarkerTo(true);
            Step(0.02f);
            Assert.Equal((true, false), (marker.arrow.gameObject.activeSelf, marker.homeIcon.gameObject.activeSelf));
            // The expected angle uses 540 and 960, half of the 1080 by 1920 size that Marker gives
            // the marker, and must match within 0.1 degree.
            Assert.Equal(360f - Mathf.Atan2(540f, 960f - 230.4f) * Mathf.Rad2Deg, marker.arrow.localEulerAngles.z, 0.1f);

            // Moving the camera to (48, 0, 95), near the target, is enough for one step to swap
            // the arrow for the home icon and fire onReachedHome once.
            Camera.main.transform.position = new Vector3(48, 0, 95);
            Step(0.01f);
            Assert.Equal((false, true, 1), (marker.arrow.gameObject.activeSelf, marker.homeIcon.gameObject.activeSelf, reached));
            marker.SetMarkerTo(false);
            Assert.False(marker.gameObject.activeSelf);
        }

        [Fact]
        public void DebugLinesPrintInTheirColourOnlyWhileShowLogIsOn()
        {
            var settings = ScriptableObject.CreateInstance<CustomDebugSettings>();
            settings.logColorType = CustomColorType.Green;
            settings.warningColorType = CustomColorType.Gold;
            settings.errorColorType = CustomColorType.Red;
            CDebug.settings = settings;
            // "a" is logged while showLog is off, so it never reaches the log. Gold prints as
            // #ffd700 and the others by name.
            CDebug.Log("a");
            settings.showLog = true;
            CDebug.Log("b");
            CDebug.LogWarning("c");
            CDebug.LogError("d");
            // CDebug.settings is static, so it is cleared for the tests that follow.
            CDebug.settings = null;
            Assert.Equal(new[] { "<color=green>b</color>", "Warning: <color=#ffd700>c</color>", "Error: <color=red>d</color>" }, log);
        }
        // With the ad service's extension logs on, the battle logs its counts in the scene's debug colour.
        [Fact]
        public void TheBattleLogsItsCountsThroughTheDebugLog()
        {
            Scene.Build();
            Play("wait 3", "enter EnemyBase Player", "wait 3");
            // Three seconds into the battle, 10 units and 10 enemies are counted.
            Assert.Contains("<color=red>allnpc = 10_allenemy = 10</color>", log);
        }

        // The windmill turns 30 degrees a second, the loader's icon 50; a soldier's wheel turns with its walking speed.
        [Fact]
        public void SpinnersTurnBySpeedTimesTime()
        {
            Scene.Build();
            Play("wait 1");
            // One second at 30 and 50 degrees a second gives these angles.
            Assert.Equal(30f, Host.Find("Windmill/Blades").transform.localEulerAngles.y, 0.01f);
            Assert.Equal(50f, Host.Find("UI/Loader/loader/Icon").transform.eulerAngles.z, 0.01f);
            Play("enter EnemyBase Player");
            Play("wait 4.5");
            // After 4.5 s of battle, at least one soldier's Wheel spinner has turned its blades
            // more than 1 degree.
            Assert.Contains(Object.FindObjectsByType<Spinner>(FindObjectsSortMode.None), w => w.gameObject.name == "Wheel" && w.transform.Find("Blades").localEulerAngles.y > 1f);
        }

    }
}
