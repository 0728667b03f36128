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
using static EventsController;
using static UnityEngine.Host;
using static UnityEngine.PlayerPrefs;

namespace Security.Tests
{
    public class ServiceTests : SceneTest, IDisposable
    {
        private readonly List<string> log = new List<string>();

        public ServiceTests() => Logged += log.Add;

        public void Dispose() => Logged -= log.Add;

        // Instance, static, public and private.
        private static FieldInfo F(Type t, string n) => t.GetField(n, (BindingFlags)60);
        private static T G<T>(object o, string n) => (T)F(o.GetType(), n).GetValue(o);
        private static void S(object o, string n, object v) => F(o.GetType(), n).SetValue(o, v);
        private static AudioClip Clip() => AudioClip.Create("c", 44100, 1, 44100, false);

        private static ToggleButton Toggle(ToggleType type)
        {
            ToggleButton t = null;
            LoadScene(() =>
            {
                t = Create<ToggleButton>(type.ToString());
                t.toggleType = type;
                t.button.gameObject.AddComponent<Image>();
                t.button.gameObject.AddComponent<Animation>();
            });
            return t;
        }

        [Fact]
        public void TogglesLoadFlipSaveAndShowMusicAndSoundAndAudioPlays()
        {
            SetInt("IsMusic", 1);
            Create<GameManager>("GM");
            var audio = Create<AudioManager>("Audio");
            audio.bgMusic.clip = Clip();
            G<AudioSource>(audio, "coinCollect").clip = Clip();
            S(audio, "playerDeadClip", new[] { Clip(), Clip() });
            var music = Toggle(ToggleType.IsMusic);
            var sound = Toggle(ToggleType.IsSound);
            Step(0.02f);
            var image = music.button.GetComponent<Image>();
            Assert.Equal((music.toggleOn, 1f, true), (image.sprite, image.color.a, audio.buttonAS.mute));

            audio.bgMusic.Play();
            music.button.onClick.Invoke();
            Assert.Equal((false, 0, music.toggleOff, 49 / 255f), (audio.bgMusic.isPlaying, GetInt("IsMusic"), image.sprite, image.color.a));
            music.button.onClick.Invoke();
            Assert.Equal((true, 1), (audio.bgMusic.isPlaying, GetInt("IsMusic")));

            sound.button.onClick.Invoke();
            Assert.Equal((false, 1, sound.toggleOn), (audio.buttonAS.mute, GetInt("IsSound"), sound.button.GetComponent<Image>().sprite));
            sound.button.onClick.Invoke();
            Assert.Equal((true, 0), (audio.buttonAS.mute, GetInt("IsSound")));

            audio.PlayGetCoinAudio();
            audio.PlayDeadAudio();
            Step(0.05f);
            Assert.Equal((true, true, false), (G<AudioSource>(audio, "coinCollect").isPlaying,
                G<AudioSource>(audio, "playerAS").isPlaying, G<AudioSource>(audio, "upgrade").isPlaying));
        }

        [Fact]
        public void SettingsShowsAndHidesItsPanelAndOpensPrivacy()
        {
            var settings = Create<SettingsUI>("Settings");
            var g = settings.canvasGroup;
            var privacy = Create<PrivacyPolicyUI>("Privacy");
            Step(0.02f);
            Assert.Equal((0f, false), (g.alpha, g.blocksRaycasts));
            settings.ToggleSettings(null);
            Assert.Equal((1f, true, true), (g.alpha, g.interactable, g.blocksRaycasts));
            settings.ToggleSettings(null);
            Assert.Equal(0f, g.alpha);
            settings.OpenPrivacy();
            Assert.True(privacy.isOpen && G<GameObject>(privacy, "canvas").activeSelf);
        }

        [Fact]
        public void HapticsVibrateOnlyWhileTheSettingIsOn()
        {
            HapticManager.Light();
            SetInt("IsHaptic", 1);
            HapticManager.Light();
            HapticManager.Medium();
            HapticManager.Heavy();
            Assert.Equal(3, log.FindAll(l => l == "[device] vibrate").Count);
        }

        private static Rate MakeRate()
        {
            F(typeof(Rate), "RATE_SHOW_COUNT").SetValue(null, 0);
            var rate = Create<Rate>("Rate");
            S(rate, "m_AfterNumOfLevelShowRateUs", 3);
            return rate;
        }

        [Fact]
        public void RatePopupOpensAfterLevelsAndRatingOpensTheStoreOnce()
        {
            var rate = MakeRate();
            var closed = 0;
            Action onClose = () => closed++;
            Rate.OnRatePopupCloseEvent += onClose;
            Assert.False(rate.CheckForRating() || rate.CheckForRating());
            Assert.True(rate.CheckForRating());
            Step(0.5f);
            Assert.True(G<Canvas>(rate, "m_Canvas").enabled);
            Assert.Equal(0.7f, G<Image>(rate, "m_Panel").color.a, 0.01f);

            G<Button>(rate, "m_RateButton").onClick.Invoke();
            Step(0.5f);
            Rate.OnRatePopupCloseEvent -= onClose;
            Assert.Contains("[device] open URL https://play.google.com/store/apps/details?id=" + Application.identifier, log);
            Assert.Equal((true, false, false, 1), (rate.IsAlreadyRated(), G<Canvas>(rate, "m_Canvas").enabled, rate.isOpen, closed));
            for (var i = 0; i < 4; i++)
                Assert.False(rate.CheckForRating());
        }

        [Theory]
        [InlineData(true, 73, true)]
        [InlineData(true, 60, false)]
        [InlineData(false, 73, false)]
        [InlineData(false, 72 * 3600 + 5, true)]
        public void RatePopupOpensDailyAfterSeventyTwoHours(bool debug, int secondsAgo, bool shown)
        {
            SetString("DAILY_RATE_TIME", DateTime.Now.AddSeconds(-secondsAgo).ToBinary().ToString());
            var rate = MakeRate();
            rate.debug = debug;
            Assert.Equal(shown, rate.CheckForRating());
            Step(0.5f);
            Assert.Equal(shown, G<Canvas>(rate, "m_Canvas").enabled);
            G<Button>(rate, debug ? "m_CancleButton" : "m_CloseButton").onClick.Invoke();
            Step(0.5f);
            Assert.False(G<Canvas>(rate, "m_Canvas").enabled || rate.CheckForRating());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConsentOpensThePrivacyPopupOnceAfterAdsInitialiseWithLinks(bool release)
        {
            var privacy = Create<PrivacyPolicyUI>("Privacy");
            S(privacy, "isRelease", release);
            S(Create<GDPRService>("GDPR"), "privacyPolicyUI", privacy);
            Step(0.02f);
            Assert.False(GDPRService.Instance.IsShown());
            MaxSdk.InitializeSdk();
            Assert.Equal((true, true, !release, release), (GDPRService.Instance.IsShown(), G<GameObject>(privacy, "canvas").activeSelf,
                G<GameObject>(privacy, "testPopup").activeSelf, G<GameObject>(privacy, "releasePopup").activeSelf));
            privacy.GOTOPrivacyPolicyLink();
            privacy.GoToTermsOfService();
            Assert.Equal(2, log.FindAll(l => l == "[device] open URL " + PrivacyPolicyUI.PRIVACY_POLICY).Count);
            privacy.ClosePrivacyPolicyPopUP();
            MaxSdk.InitializeSdk();
            Assert.False(GDPRService.Instance.IsShown() || G<GameObject>(privacy, "canvas").activeSelf);
        }

        [Fact]
        public void LoaderShowsWithItsTimeAndHides()
        {
            var loader = Create<LoaderService>("Loader");
            LoaderService.Instance.Show();
            Assert.True(loader.loader.activeSelf && (DateTime.Now - loader.lastTimeOpened).TotalSeconds < 5);
            loader.Hide();
            Assert.False(loader.loader.activeSelf);
        }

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
            marker.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
            marker.homeIcon.gameObject.AddComponent<Image>();
            return marker;
        }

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
            Assert.Equal((8, 8), (GetInt("tutorialState"), GetInt("QuestTutorialState")));
            Assert.Equal("return home for unloading the backpack", text.text);
            RaisePlayerGetCoinEvent(1, Vector3.zero);
            Assert.Equal(9, GetInt("tutorialState"));
            RaisePlayerGetCoinEvent(1, Vector3.zero);
            var smith = G<BlackSmithPopupUI>(tm, "blacksmithUI");
            Assert.Equal((10, false), (GetInt("tutorialState"), smith.GetComponentInChildren<Button>().interactable));
            var arrow = G<Dictionary<int, GameObject>>(tm, "arrowMarker")[15];
            Assert.True(arrow.activeSelf && arrow.GetComponent<Marker>() != null);
            Assert.Same(G<Sprite>(tm, "interstIcon"), arrow.GetComponent<ReturnHomeMarker>().homeIcon.GetComponent<Image>().sprite);

            RaiseAutoMinerFullEvent();
            Assert.True(BaseController.Instance.GetComponentInChildren<MinerController>().IsAllowedForUnload);
            Assert.Equal(("Go to the Blacksmith", false), (text.text, smith.gameObject.activeSelf));
        }

        [Fact]
        public void TutorialIgnoresEventsAfterTheFirstRound()
        {
            Tutorial(7, false);
            RaiseAutoMinerFullEvent();
            RaisePlayerGetCoinEvent(1, Vector3.zero);
            Assert.Equal((7, false), (GetInt("tutorialState"), HasKey("QuestTutorialState")));
        }

        [Fact]
        public void TutorialMarkersFollowHomeWaveAttackAndTowerFall()
        {
            PlayerCamera();
            var tm = Tutorial(9, true);
            RaisePlayerGetCoinEvent(1, Vector3.zero);
            var arrow = G<Dictionary<int, GameObject>>(tm, "arrowMarker")[15];
            var enemy = G<ReturnHomeMarker>(tm, "enemyBaseMarker").gameObject;
            RaiseReachHomeEvent();
            Assert.Equal((1, true), (GetInt("tutorialState"), G<GameObject>(tm, "bridge").activeSelf));
            Step(2.7f);
            Assert.Same(G<Transform>(tm, "enemyBaseCollider"), enemy.GetComponent<ReturnHomeMarker>().target);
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
            marker.SetMarkerTo(false);
            Assert.True(marker.gameObject.activeSelf);
            marker.SetMarkerTo(true);
            Step(0.02f);
            Assert.Equal((true, false), (marker.arrow.gameObject.activeSelf, marker.homeIcon.gameObject.activeSelf));
            Assert.Equal(360f - Mathf.Atan2(540f, 960f - 230.4f) * Mathf.Rad2Deg, marker.arrow.localEulerAngles.z, 0.1f);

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
            CDebug.Log("a");
            settings.showLog = true;
            CDebug.Log("b");
            CDebug.LogWarning("c");
            CDebug.LogError("d");
            CDebug.settings = null;
            Assert.Equal(new[] { "<color=green>b</color>", "Warning: <color=#ffd700>c</color>", "Error: <color=red>d</color>" }, log);
        }

        [Theory]
        [InlineData(false, 30f)]
        [InlineData(true, 30f * 0.5f * 59 / 60)]
        public void SpinnersTurnByTheirSpeedOrTheAgentsSpeed(bool isVelocity, float angle)
        {
            var spinner = Create<Spinner>("Spinner");
            var type = typeof(Spinner).Assembly.GetType("Spin");
            var spin = Activator.CreateInstance(type);
            var part = new GameObject("Part").transform;
            S(spin, "part", part);
            S(spin, "up", Vector3.up);
            S(spin, "speed", 30f);
            var spins = Array.CreateInstance(type, 1);
            spins.SetValue(spin, 0);
            S(spinner, "spins", spins);
            S(spinner, "isVelocity", isVelocity);
            var agent = G<NavMeshAgent>(spinner, "agent");
            agent.speed = 0.5f;
            agent.SetDestination(new Vector3(100, 0, 0));
            var z = Create<ZRotation>("Z");
            Step(1f);
            Assert.Equal(angle, part.localEulerAngles.y, 0.01f);
            Assert.Equal(50f, z.transform.eulerAngles.z, 0.01f);
        }
    }
}
