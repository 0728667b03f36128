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
	/// Static, so all instances share one count for the app session.
	/// </summary>
	private static int RATE_SHOW_COUNT;

	/// <summary>
	/// 259200 seconds is 72 hours (3 × 24 × 3600).
	/// </summary>
	private const int MAX_SECONDS_TO_SHOW_DAILY_RATE = 259200;

	/// <summary>
	/// Debug mode waits 72 seconds, one second per hour of the normal wait.
	/// </summary>
	private const int MAX_SECONDS_TO_SHOW_DAILY_RATE_DEBUG = 72;

	private const string DAILY_RATE_TIME = "DAILY_RATE_TIME";

	private const string ALREADY_RATED = "ALREADY_RATED";

	private const string ANALYTICS_RATE_REASON_LEVEL = "5th_level_finished";

	private const string ANALYTICS_RATE_REASON_DAILY = "daily_rate";

	/// <summary>
	/// Range limits only the Inspector slider to 0–10; values set from code are not clamped.
	/// </summary>
	[SerializeField]
	[Range(0f, 10f)]
	private int m_AfterNumOfLevelShowRateUs = 10;

	public bool isOpen;

	public bool isLevelRateShowing;

	[Header("For Debugging The Daily ReDBssion User")]
	public bool debug;

	/// <summary>
	/// Static event: subscribers must unsubscribe, or it keeps destroyed objects referenced.
	/// </summary>
	public static event System.Action OnRatePopupCloseEvent;

	private void Awake()
	{
	}

	public bool CheckForRating()
	{
		return false;
	}

	private bool IsToShowDailyRating()
	{
		return false;
	}

	public void ShowRatePopUp()
	{
	}

	private IEnumerator IE_Open()
	{
		return null;
	}

	private IEnumerator IE_Close()
	{
		return null;
	}

	private void FadePanel(float alpha)
	{
	}

	private void DoRate()
	{
	}

	private void DoClose(int value = 0)
	{
	}

	public bool IsAlreadyRated()
	{
		return false;
	}

	public static void SetFlagToRate()
	{
	}

	private DateTime GetTime(string timeString)
	{
		return default(DateTime);
	}

	private static void SaveCurrentTime(string key = "DAILY_OFFER_TIME")
	{
	}

	public static void RequestReviewForiOS()
	{
	}

	private static void RateAction()
	{
	}

	private static string GetURL()
	{
		return null;
	}
}
