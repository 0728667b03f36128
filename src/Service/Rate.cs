/*
 * Shows a rate-the-app popup and records the result in PlayerPrefs. CheckForRating skips the popup
 * if the player has already rated or it is open. Otherwise it shows the popup when a static level
 * counter reaches its threshold, or when enough seconds have passed since the stored time. The
 * rate button sets a lasting flag, opens the store page and closes the popup. Closing shrinks the
 * box, then hides the canvas and raises OnRatePopupCloseEvent.
 */
using System.Collections;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Service;

public class Rate : MonoBehaviour
{
	[SerializeField]
	private Canvas m_Canvas;

	[SerializeField]
	private Image m_Panel;

	[SerializeField]
	private RectTransform m_PopUpBox;

	[SerializeField]
	private Button m_RateButton;

	[SerializeField]
	private Button m_CancleButton;

	[SerializeField]
	private Button m_CloseButton;

	/// <summary>
	/// Counts calls since the last level-triggered show. It is static, so all instances share it,
	/// and it is not saved, so it starts again from zero on each run.
	/// </summary>
	private static int RATE_SHOW_COUNT;

	private const int MAX_SECONDS_TO_SHOW_DAILY_RATE = 259200;

	private const int MAX_SECONDS_TO_SHOW_DAILY_RATE_DEBUG = 72;

	private const string DAILY_RATE_TIME = "DAILY_RATE_TIME";

	private const string ALREADY_RATED = "ALREADY_RATED";

	private const string ANALYTICS_RATE_REASON_LEVEL = "5th_level_finished";

	private const string ANALYTICS_RATE_REASON_DAILY = "daily_rate";

	[SerializeField]
	[Range(0f, 10f)]
	private int m_AfterNumOfLevelShowRateUs = 10;

	public bool isOpen;

	public bool isLevelRateShowing;

	[Header("For Debugging The Daily ReDBssion User")]
	public bool debug;

	public static event System.Action OnRatePopupCloseEvent;

	private void Awake()
	{
		m_RateButton.onClick.AddListener(DoRate);
		m_CancleButton.onClick.AddListener(() => DoClose());
		m_CloseButton.onClick.AddListener(() => DoClose(1));
		m_Canvas.enabled = false;
		// Seeding the time on first run starts the daily wait; an unset key would read as now on
		// every check.
		if (!PlayerPrefs.HasKey(DAILY_RATE_TIME)) SaveCurrentTime(DAILY_RATE_TIME);
	}

	// Called once per finished level; the level count wins over the daily wait.
	public bool CheckForRating()
	{
		if (IsAlreadyRated() || isOpen) return false;
		RATE_SHOW_COUNT++;
		// With the default threshold of 10, the tenth call gives 10 >= 10 and shows the popup,
		// then the count resets to zero.
		isLevelRateShowing = RATE_SHOW_COUNT >= m_AfterNumOfLevelShowRateUs;
		if (!isLevelRateShowing && !IsToShowDailyRating()) return false;
		if (isLevelRateShowing) RATE_SHOW_COUNT = 0;
		Debug.Log("Rate popup: " + (isLevelRateShowing ? ANALYTICS_RATE_REASON_LEVEL : ANALYTICS_RATE_REASON_DAILY));
		ShowRatePopUp();
		return true;
	}

	private bool IsToShowDailyRating()
	{
		var wait = debug ? MAX_SECONDS_TO_SHOW_DAILY_RATE_DEBUG : MAX_SECONDS_TO_SHOW_DAILY_RATE;
		return (DateTime.Now - GetTime(PlayerPrefs.GetString(DAILY_RATE_TIME))).TotalSeconds >= wait;
	}

	public void ShowRatePopUp()
	{
		if (isOpen) return;
		isOpen = true;
		// Saving the time here restarts the daily wait on every show, including shows triggered by
		// levels.
		SaveCurrentTime(DAILY_RATE_TIME);
		StartCoroutine(IE_Open());
	}

	private IEnumerator IE_Open()
	{
		m_Canvas.enabled = true;
		m_PopUpBox.localScale = Vector3.zero;
		FadePanel(0.7f);
		yield return m_PopUpBox.DOScale(1f, 0.3f).WaitForCompletion();
	}

	private IEnumerator IE_Close()
	{
		FadePanel(0f);
		yield return m_PopUpBox.DOScale(0f, 0.3f).WaitForCompletion();
		m_Canvas.enabled = false;
		// Listeners fire only after the shrink animation ends and the canvas is hidden.
		OnRatePopupCloseEvent?.Invoke();
	}

	private void FadePanel(float alpha)
	{
		m_Panel.DOFade(alpha, 0.3f);
	}

	private void DoRate()
	{
		SetFlagToRate();
		RateAction();
		DoClose();
	}

	private void DoClose(int value = 0)
	{
		if (!isOpen) return;
		isOpen = false;
		StartCoroutine(IE_Close());
	}

	public bool IsAlreadyRated()
	{
		return PlayerPrefs.GetInt(ALREADY_RATED) == 1;
	}

	public static void SetFlagToRate()
	{
		PlayerPrefs.SetInt(ALREADY_RATED, 1);
	}

	// A missing or unreadable time counts as now.
	private DateTime GetTime(string timeString)
	{
		return long.TryParse(timeString, out var binary) ? DateTime.FromBinary(binary) : DateTime.Now;
	}

	private static void SaveCurrentTime(string key = "DAILY_OFFER_TIME")
	{
		PlayerPrefs.SetString(key, DateTime.Now.ToBinary().ToString());
	}

	public static void RequestReviewForiOS()
	{
	}

	private static void RateAction()
	{
		Application.OpenURL(GetURL());
	}

	private static string GetURL()
	{
		return "https://play.google.com/store/apps/details?id=" + Application.identifier;
	}
}
