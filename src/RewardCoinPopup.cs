/*
 * Runs the end-of-level coin reward. After the reach-home event in a win, it opens the reward
 * popup, computes coins from the level data, and then either starts a multiplier selector or shows
 * the popup at once. Picking a multiplier rescales the pending amount, and when the selector's
 * transition ends SaveMultiplier credits the coins and activates the popup. The video path in
 * DoUpgrade credits double the pending amount instead. moneyEarnedInLevel and CoinMultiplier are
 * shared by all these paths, and the static flags HasShownReward and ShowRate are shared across
 * instances.
 */
using System;
using System.Collections.Generic;
using _Project.Scripts.GamePlay;
using _Project.Scripts.GamePlay.Services;
using _Project.Scripts.Level;
using _ADS.Scripts;
using _Project.Scripts.Audio;
using _Project.Scripts.Constants;
using _Project.Scripts.UI.Guide;
using _Project.Scripts.UI.Reward;
using _Project.Scripts.UI.Upgrade;
using UnityEngine;

public class RewardCoinPopup : IPopup
{
    [SerializeField] private UpgradeAd upgradeAd;
    [SerializeField] private TMPro.TMP_Text earned;
    [SerializeField] private TMPro.TMP_Text toEarn;
    [SerializeField] private TMPro.TMP_Text noThanks;
    [Space]
    [SerializeField] private RewardMultiplierManager rewardMultiplierManager;
    [Space]
    [SerializeField] private RewardMultiplierSelector rewardMultiplierSelector;
    /// <summary>
    /// Set when the reward is shown; OnPopupClose reads it to decide on the rating prompt and then
    /// clears it.
    /// </summary>
    public static bool ShowRate = false;
    private int moneyEarnedInLevel;
    /// <summary>
    /// Static, so every instance sees it; in this class it is only ever set to true, which keeps
    /// the first-win reward from being computed twice.
    /// </summary>
    public static bool HasShownReward = false;
    private bool reachedHome;
    /// <summary>
    /// The multiplier that UpdateInfo and OnGetBonusButtonClicked have already folded into
    /// moneyEarnedInLevel.
    /// </summary>
    private static int CoinMultiplier = 1;

    public override void Start()
    {

    }

    private void OnEnable()
    {
        if (rewardMultiplierManager != null && rewardMultiplierSelector)
        {
            // Listeners run in the order they were added: ShowRewardCoinPopup still sees the
            // previous CoinMultiplier, the next listener stores the pick, and the last stops the
            // selector.
            rewardMultiplierManager.OnMultiplierSelected.AddListener(ShowRewardCoinPopup);
            rewardMultiplierManager.OnMultiplierSelected.AddListener((multiplier) => CoinMultiplier = multiplier);
            rewardMultiplierManager.OnMultiplierSelected.AddListener(_ => rewardMultiplierSelector.StopTransition());
            rewardMultiplierSelector.OnTransitionEnded.AddListener(SaveMultiplier);
        }

        EventsController.OnReachHomeEvent += HomeReach;
        var levelData = LevelManager.Instance.GetCurrentLevelData();
        
        // Starts from the largest option, which is the remote list plus 5 sorted descending, so
        // CoinMultiplier is at least 5; options {2, 3} become {5, 3, 2} and give 5.
        var multipliers = new List<int>(IpConfig.FetchLuckyReward());
        multipliers.Add(5);
        multipliers.Sort((a, b) => b - a);

        CoinMultiplier = multipliers[0];
    }

    private void OnDisable()
    {
        EventsController.OnReachHomeEvent -= HomeReach;

        if (rewardMultiplierManager != null && rewardMultiplierSelector)
        {
            rewardMultiplierManager.OnMultiplierSelected.RemoveListener(ShowRewardCoinPopup);
            rewardMultiplierManager.OnMultiplierSelected.RemoveListener((multiplier) => CoinMultiplier = multiplier);
            rewardMultiplierManager.OnMultiplierSelected.RemoveListener(_ => rewardMultiplierSelector.StopTransition());
            rewardMultiplierSelector.OnTransitionEnded.RemoveListener(SaveMultiplier);
        }
    }

    public override void OnCloseForOtherPopup()
    {
    }

    private void ShowRewardCoinPopup(int multiplier)
    {
        // For the rescale below, 600 earned under a multiplier of 5 with a pick of 3 gives 600 / 5
        // * 3 = 360; the division is integer, so 603 also gives 360.
        UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
        // UpdateInfo applied CoinMultiplier (not yet the chosen one): swap it for the chosen one.
        moneyEarnedInLevel = moneyEarnedInLevel / CoinMultiplier * multiplier;
    }

    private void HomeReach()
    {
        // Only a win counts; reachedHome lets OnPopupOpen tell this opening apart from the others.
        if (GameManager.currentGameState == GameState.Win)
        {
            reachedHome = true;
            UIManager.Instance.ShowPopup(PopupType.REWARD_COIN);
        }
    }

    public override void OnPopupOpen()
    {
        noThanks.text = Language.Instance.NO_THANKS;
        GameManager.Instance.OnGameBreak();
        Ioc.Resolve<JoyStickUIController>().SetIdle();

        // isFinalLevel is true when LevelTotal equals 47; it turns off the rating prompt and, once
        // the reward has been shown, limits this popup to the upgrade notification.
        var isFinalLevel = GameManager.Instance.Info.LevelTotal == 47;
        if (isFinalLevel) ShowRate = false;
        var coins = PlayerPrefs.GetInt(Constant.PlayerPrefsKeys.PP_COIN);
        // On the first win opening the reward is computed once; then either the selector runs and
        // activation is left to SaveMultiplier, or the popup shows at once with the rating prompt
        // armed.
        if (reachedHome && !HasShownReward)
        {
            UpdateInfo();
            if (rewardMultiplierManager != null && rewardMultiplierSelector != null)
            {
                rewardMultiplierSelector.ClampPosition();
                rewardMultiplierSelector.JuicyPosition();
                rewardMultiplierSelector.StartTransition();
                NativeController.LogFirebaseEvent("reward_coin_popup_multiplier_shown");
            }
            else
            {
                gameObject.SetActive(true);
                ShowRate = true;
            }

            HasShownReward = true;
        }
        else if (isFinalLevel && HasShownReward)
        {
            ShowRate = false;
            upgradeAd.ShowNotification();
        }
        else if (ShowRate == false)
        {
            ShowRate = true;
            UpdateInfo();
            upgradeAd.ShowNotification();
        }
    }

    private void SaveMultiplier()
    {
        // Logged with the picked multiplier, for example reward_coin_popup_multiplier_x3.
        NativeController.LogFirebaseEvent($"reward_coin_popup_multiplier_x{CoinMultiplier}");

        if (CoinMultiplier > 1)
        {
            AnalyticsController.LogGetBonus(AnalyticNames.earn_bonus_success_luck_wheel);
        }
        
        // Credits moneyEarnedInLevel as it stands, including any rescale made by
        // ShowRewardCoinPopup.
        ResourceController.Instance().AddCoins(moneyEarnedInLevel);
        gameObject.SetActive(true);
    }

    public override void OnPopupClose()
    {
        // Closing the reward also closes the upgrade popup, and the rating check uses the first
        // Rate object found.
        UIManager.Instance.ClosePopup(PopupType.UPGRADE);
        // The level is over: the rating is asked for when this reward showed it.
        if (ShowRate)
            FindObjectsByType<Service.Rate>(FindObjectsSortMode.None)[0].CheckForRating();
        ShowRate = false;
        SoundController.Instance.SetMusicFrom(SoundState.MUSIC);

        // Gives the joystick back, undoing the idle state set on open.
        Ioc.Resolve<JoyStickUIController>().SetActive(true);
    }

    private void UpdateInfo()
    {
        var levelData = LevelManager.Instance.GetCurrentLevelData();

        var coins = PlayerPrefs.GetInt(Constant.PlayerPrefsKeys.PP_COIN);
        var enemiesKilled = Ioc.Resolve<EnemyManager>().NumberOfEnemyKilledInThisLevel;
        // Base coins = level points × (min multiplier + (max − min) / 5 × base upgrades) ×
        // POINT_TO_COIN_FORMULA as an int; for example, 10 points, min 2, max 7, 2 upgrades and a
        // formula of 3 give 10 × (2 + 1 × 2) × 3 = 120.
        var luckCoin = levelData.currentLevelPoint * (levelData.minLevelPointMultiplier + ((levelData.maxLevelPointMultiplier - levelData.minLevelPointMultiplier) / 5) * GameManager.Instance.Info.baseUpgradeCount) * (int) (Constant.Gameplay.Numbers.POINT_TO_COIN_FORMULA);

        // The same descending list is built twice: this copy is only logged, and the next one is
        // handed to the multiplier manager.
        var multipliers = new List<int>(IpConfig.FetchLuckyReward());
        multipliers.Add(5);
        multipliers.Sort((a, b) => b - a);

        var rewardMultiplierOptions = new List<int>(IpConfig.FetchLuckyReward());
        rewardMultiplierOptions.Add(5);
        rewardMultiplierOptions.Sort((a, b) => b - a);
        if (rewardMultiplierManager != null)
            rewardMultiplierManager.SetOptions(rewardMultiplierOptions);

        // earned shows the base amount and toEarn the amount after CoinMultiplier; with 120 and 5
        // they read +120 and 600, and 600 is the amount kept.
        moneyEarnedInLevel = (int) luckCoin;
        earned.SetText("+" + moneyEarnedInLevel);
        moneyEarnedInLevel = moneyEarnedInLevel * CoinMultiplier;
        toEarn.SetText(moneyEarnedInLevel.ToString());
        
        NativeController.LogFirebaseEvent(AnalyticNames.reward_bonus_options, $"{{\"{AnalyticNames.reward_bonus_options}\": \"{string.Join("\", \"", multipliers)}\"}}");
    }
 
    public void OnTakeRewardPressed()
    {
        // The stored index only moves up: it is replaced when the current index is higher, and a
        // missing key reads as -1, so level 0 is recorded.
        if(LevelManager.Instance.CurrentLevelIndex > PlayerPrefs.GetInt("LEVEL_SCORE_TRACKED", -1))
        {
            PlayerPrefs.SetInt("LEVEL_SCORE_TRACKED", LevelManager.Instance.CurrentLevelIndex);
        }
        AnalyticsController.LogGainBonusFromLuckReward();
        AnalyticsController.LogGetBonus(AnalyticNames.profit_bonus_luck_reward);

        LevelMarkService.MarkLevelAsFinal();
        // This path credits no coins itself; the popup closes in the interstitial's close action.
        Ads.ShowInterWithCloseAction(() =>
        {
            ClosePopup();
        }, positionId: "end_game_screen");
    }

    public void OnNoThanksPressed()
    {
        AnalyticsController.LogButton(AnalyticNames.button_press_reward_coins_pop_up_no_thanks);
        AnalyticsController.LogGetBonusNotLuckReward();
        LevelMarkService.MarkLevelAsFinal();
        Ads.ShowInterWithCloseAction(() =>
        {
            ClosePopup();
        }, positionId: "end_game_screen");
    }

    public override void DoUpgrade(int index)
    {
        // Unlike OnTakeRewardPressed, this stores the current index even when a higher one is
        // already saved.
        PlayerPrefs.SetInt("LEVEL_SCORE_TRACKED", LevelManager.Instance.CurrentLevelIndex);
        
        var levelData = LevelManager.Instance.GetCurrentLevelData();

        // Doubled for the video; the reward itself stays as it was if the video fails.
        var doubled = moneyEarnedInLevel * 2;

        // On success the coins animate toward the HUD counter and are then credited; on failure
        // the level is still marked final but the popup stays open.
        Ads.ShowVideo(() =>
        {
            AnalyticsController.LogGetBonus(AnalyticNames.earn_bonus_success_tap_to_earn);

            AnalyticsController.LogGainBonusFromLuckReward();
            LevelMarkService.MarkLevelAsFinal();
            ClosePopup();
            var ui = UIManager.Instance.GetComponentInChildren<HudPanel>();
            var coinPosition = Camera
                .main
                .WorldToScreenPoint(ui.GetCoinPosition());
            ui.getCoinView().AnimationCoin(ui.getCoinView().GetResourceByName().countText, coinPosition, 10, 0);
            ResourceController.Instance().AddCoins(doubled);
        }, () =>
        {
            LevelMarkService.MarkLevelAsFinal();
        }, AnalyticNames.Ads.reward_coin_popup);
    }

    public void OnGetBonusButtonClicked()
    {
        var levelData = LevelManager.Instance.GetCurrentLevelData();

        var coins = PlayerPrefs.GetInt(Constant.PlayerPrefsKeys.PP_COIN);
        var enemiesKilled = Ioc.Resolve<EnemyManager>().NumberOfEnemyKilledInThisLevel;
        var luckCoin = levelData.currentLevelPoint * (levelData.minLevelPointMultiplier + ((levelData.maxLevelPointMultiplier - levelData.minLevelPointMultiplier) / 5) * GameManager.Instance.Info.baseUpgradeCount) * (int) (Constant.Gameplay.Numbers.POINT_TO_COIN_FORMULA);
        // Same base as UpdateInfo, but the multiplier is applied at once and no text is updated;
        // 120 with a multiplier of 5 stores 600.
        moneyEarnedInLevel = (int) luckCoin * CoinMultiplier;

        var multipliers = new List<int>(IpConfig.FetchLuckyReward());
        multipliers.Add(5);
        multipliers.Sort((a, b) => b - a);

        var rewardMultiplierOptions = new List<int>(IpConfig.FetchLuckyReward());
        rewardMultiplierOptions.Add(5);
        rewardMultiplierOptions.Sort((a, b) => b - a);
        if (rewardMultiplierManager != null)
            rewardMultiplierManager.SetOptions(rewardMultiplierOptions);

        // Same branch as the first win opening in OnPopupOpen.
        if (rewardMultiplierManager != null && rewardMultiplierSelector != null)
        {
            rewardMultiplierSelector.ClampPosition();
            rewardMultiplierSelector.JuicyPosition();
            rewardMultiplierSelector.StartTransition();
            NativeController.LogFirebaseEvent("reward_coin_popup_multiplier_shown");
        }
        else
        {
            gameObject.SetActive(true);
            ShowRate = true;
        }
    }
}
