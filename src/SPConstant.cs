/*
 * Static, process-wide settings read across the game: ad unit and leaderboard identifiers,
 * PlayerPrefs keys, grid scales, the bot delay and the resume flag, plus helpers that build query
 * fragments from PlayerPrefs. The fields are mutable statics, so any assignment is seen by every
 * reader; for example, OfflineTable.Awake and StartGame both check RESUME.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SPConstant
{
	public static Vector3 AppBannerBottomPos = new Vector3(0f, -250f, 0f);
	public static Vector3 AppBannerTopPos = new Vector3(0f, 250f, 0f);
	public static string BANNER_NHO = "YOUR_ADMOB_SMALL_BANNER_ANDROID_UNIT_ID";
	public static string BANNER_NHO_IOS = "YOUR_ADMOB_SMALL_BANNER_IOS_UNIT_ID";
	public static string BANNER_NHO_WP = "YOUR_ADMOB_SMALL_BANNER_WP_UNIT_ID";
	public static string BANNER_TO = "YOUR_ADMOB_LARGE_BANNER_ANDROID_UNIT_ID";
	public static string BANNER_TO_IOS = "YOUR_ADMOB_LARGE_BANNER_IOS_UNIT_ID";
	public static string BANNER_TO_WP = "YOUR_ADMOB_LARGE_BANNER_WP_UNIT_ID";
	/// <summary>
	/// Each OfflineTable copies this when it is built, and waitAct also reads it directly for the
	/// pause after a bot's play.
	/// </summary>
	public static float BotThinkingTime = 1f;
	public static GoogleAnalyticsV4 gaV3;
	public static List<OfflineSimpleCard> cardList1 = new List<OfflineSimpleCard>();
	public static List<OfflineSimpleCard> cardList2 = new List<OfflineSimpleCard>();
	public static List<OfflineSimpleCard> cardList3 = new List<OfflineSimpleCard>();
	public static List<OfflineSimpleCard> cardList4 = new List<OfflineSimpleCard>();
	public static bool DEBUG;
	public static Vector3 GRID_SCALE_1 = new Vector3(1f, 1f, 1f);
	public static Vector3 GRID_SCALE_2 = new Vector3(2.1f, 2.1f, 1f);
	public static string IMG_POKER;
	public static bool isAdsTop = true;
	public static string KEY_CACHE_LEADER = "cache leader";
	public static string KEY_CACHE_VALUE = "cache value";
	public static string KEY_COUNT_CACHE = "count cache";
	/// <summary>
	/// Incremented once for each game that OfflineTable.endGame closes.
	/// </summary>
	public static string KEY_MOST_PLAY = "keymostplay";
	public static string KEY_MOST_WIN = "keymostwin";
	public static string LEADER_BOARD_HIGH_SCORE = "YOUR_LEADERBOARD_HIGH_SCORE_ID";
	public static string LEADER_BOARD_MOST_PLAY = "YOUR_LEADERBOARD_MOST_PLAY_ID";
	public static string LEADER_BOARD_MOST_WIN = "YOUR_LEADERBOARD_MOST_WIN_ID";
	public static Vector3 PLAYER_GRID_SCALE = new Vector3(1.6f, 1.7f, 1f);
	public static Vector3 PLAYER_GRID_SCALE_3x4 = new Vector3(1.5f, 1.5f, 1f);
	/// <summary>
	/// When true, OfflineTable shows the resume button and StartGame restores names and scores.
	/// </summary>
	public static bool RESUME = false;
	public static bool useFixCards = false;
	public static int Version = 24;
	public static bool WHELL_CLOCK = true;

	public static string getCP()
	{
		// The stored CP_NAME is trimmed, and "tlmn" is used when the key is missing.
		return("cp=" + PlayerPrefs.GetString("CP_NAME", "tlmn").Trim());
	}

	public static string getReferrer()
	{
		// Example: with no CP_NAME stored and a referrer of " a=b ", the result is
		// "referrer=cp=tlmn&a=b"; a missing or empty referrer drops the "&" part.
		string str = PlayerPrefs.GetString("referrer");
		if (string.IsNullOrEmpty(str))
		{
			return("referrer=" + getCP());
		}
		return ("referrer=" + getCP() + "&" + str.Trim());
	}

	public static bool isUseCustomAds()
	{
		// Always false, so OfflineTable.Start never calls ShowCustomAds, whatever IMG_POKER holds.
		return false;
	}
}
