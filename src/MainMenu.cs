/*
 * Main menu scene controller. Awake signs in through GameManager once per process, shows the built
 * version, enables the resume button only when CacheUtils holds a saved game, and opens the update
 * popup when the stored version is newer. Start loads the ad switch from PlayerPrefs, starts
 * Heyzap and, after a one-second delay, requests a banner and an interstitial. Static getters
 * supply tuning values to other scenes, either parsed from PlayerPrefs strings with defaults or
 * returned as fixed numbers. Update handles the Escape key and opens a leaderboard that was
 * requested before sign-in finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MainMenu : MonoBehaviour {
	/// <summary>
	/// Key names for PlayerPrefs; the getters below pass them to PlayerPrefs.GetString.
	/// </summary>
	private const string CARD_PUSH_DISTANCE = "CARD_PUSH_DISTANCE";
	private const string DEAL_CARD_TYPE = "DEAL_CARD_TYPE";
	private const string EXTRA_ADS = "EXTRA_ADS";
	private const string HIDDEN_ADS_LINK = "HIDDEN_ADS_LINK";
	private const string KEYWORD_ADS = "KEYWORD_ADS";
	private const string MORE_GAME = "MORE_GAME";
	private const string MORE_TEXT_GAME = "MORE_TEXT_GAME";
	private const string PACKAGE_NAME_ANDROID = "PACKAGE_NAME_ANDROID";
	private const string PACKAGE_NAME_IOS = "PACKAGE_NAME_IOS";
	private const string PACKAGE_NAME_WIN8 = "PACKAGE_NAME_WIN8";
	private const string PLAYER_GRID_SCALE = "PLAYER_GRID_SCALE";
	private const string POT_SCALE = "POT_SCALE";
	private const string SEX_ADS = "SEX_ADS";
	private const string TIME_BONUS = "TIME_BONUS";
	private const string TIME_FAULT = "TIME_FAULT";
	private const string TIME_GAME_OVER = "TIME_GAME_OVER";
	private const string TIME_HIDE_BANNER = "TIME_HIDE_BANNER";
	private const string TIME_RESET_CYCLE = "TIME_RESET_CYCLE";
	private const string TIME_SHOW_BANNER = "TIME_SHOW_BANNER";
	private const string TIME_TO_QUIT = "TIME_TO_QUIT";
	private const string TIME_WIN = "TIME_WIN";
	private const string TOTAL_INTER_ADS = "TOTAL_INTER_ADS";
	private const string TOTAL_LOSE_TO_FAKE = "TOTAL_LOSE_TO_FAKE";
	private const string URL_ANDROID = "URL_ANDROID";
	private const string URL_IOS = "URL_IOS";
	private const string URL_WIN8 = "URL_WIN8";
	private const string USE_GET_CARD_SERVER = "USE_GET_CARD_SERVER";
	private const string VERSION_ANDROID = "VERSION_ANDROID";
	private const string VERSION_IOS = "VERSION_IOS";
	private const string VERSION_WIN8 = "VERSION_WIN8";
	public const string YOUR_AD_INTERSTITIAL_ID = "YOUR_AD_INTERSTITIAL_ID";
	public const string YOUR_AD_UNIT_ID = "YOUR_AD_UNIT_ID";
	private bool ALWAY_SHOW_BANNER;
	private static int countToShowInterstitialAd;
	private static bool firstShowInterstitialAd;
	/// <summary>
	/// Set when the leaderboard is requested while signed out; Update shows the leaderboard once
	/// sign-in succeeds and then clears it.
	/// </summary>
	private bool flagShowLeaderBoard;
	public GoogleAnalyticsV4 gav3;
	private bool isShowAds;
	[SerializeField]
	private UILabel label_notice;
	[SerializeField]
	private UILabel label_Version;
	public UILabel labelUpdate;
	[SerializeField]
	private UIButton leaderBoardButton;
	[SerializeField]
	private GameObject resumeButton;
	public GameObject udpatePopup;

	public static string ADMOB_LOCATION = "ADMOB_LOCATION";
	public static string GOOGLE_PLUS_ID = "GOOGLE_PLUS_ID";
	public static string GOOGLE_PLUS_LOCATION = "GOOGLE_PLUS_LOCATION";
	/// <summary>
	/// Static, so it keeps its value when the scene reloads; Awake clears it after the first
	/// Authenticate call.
	/// </summary>
	private static bool sAutoAuthenticate = true;
	public static string SCORE_WIN = "SCORE_WIN";
	public static string TOTAL_AK_DEUCE = "TOTAL_AK_DEUCE";
	public static string TOTAL_AK_FOUR = "TOTAL_AK_FOUR";
	public static string TOTAL_AK_PAIR_DEUCE = "TOTAL_AK_PAIR_DEUCE";
	public static string TOTAL_FAIL_DEUCE = "TOTAL_FAIL_DEUCE";
	public static string TOTAL_STRAIGHT_PAIR = "TOTAL_STRAIGH_PAIR";
	
	
	/// <summary>
	/// Ads run only when this is 0; any other value suppresses every ad call below.
	/// </summary>
	public static int disableAds = 1;
	public static void actionUtils(string location) {
		showInterstitialAd(location);
	}
	
	public static bool allowAdmob(string location) {
		// Null or empty locations are refused before the substring test.
		if(location == null || location.Length == 0) return false;
		string a = "back over";
		
		// A substring test, not a word match: "back", "over" and even "k o" all return true.
		bool result = a.Contains(location);
		if(!result) Debug.Log("not allow Admob| " + a + " |location: " + location);
		return result;
	}
	
	void Start() {
		disableAds = PlayerPrefs.GetInt("disableAds", 1);
		setupHeyzap ();
		StartCoroutine (setupDisplay ());
		// Written after the read, so this run uses the stored value, while a later Start reads 0
		// unless other code stores something else.
		PlayerPrefs.SetInt("disableAds", 0);
	}
	void Awake () {
		if (sAutoAuthenticate)
		{
			GameManager.Instance.Authenticate();
			
			// don't try to authenticate every time we return to this scene
			sAutoAuthenticate = false;
		}
		label_Version.text = "Version " + SPConstant.Version;
		// Keeps the device screen from dimming while the menu is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		loadInterAds ();
		if (CacheUtils.hasCache()) {
			resumeButton.SetActive(true);
		} else {
			resumeButton.SetActive(false);
		}
		SPConstant.gaV3 = gav3;
		// Compares the PlayerPrefs version with the built one: stored "12" against built 11 shows
		// the popup, and a missing key compares equal and hides it.
		udpatePopup.SetActive (getVersion () > SPConstant.Version);
	}
	
	IEnumerator setupDisplay() {
		// Gives the Heyzap SDK started in Start a second before ads are requested.
		yield return new WaitForSeconds (1.0f);
		setupBanner ();
		setupInterstitial ();
	}
	
	
	public static int cardPushDistance() {
		return 25;
	}
	
	public void ClickUpdate() {
		Application.OpenURL(getUrlUpdate ());
	}
	
	public void closeUpdate() {
		udpatePopup.SetActive (false);
	}
	
	
	public void setupInterstitial() {
		if (disableAds == 0) {
			// Fetch and Show are called back to back, so Show runs before the fetch is known to
			// have finished.
			Heyzap.HZInterstitialAd.Fetch ();
			Heyzap.HZInterstitialAd.Show();
		}
	}
	
	public void setupHeyzap() {
		// Start Heyzap SDK.
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID",0);
	}
	
	public static void showHZInterstitial() {
		if (disableAds == 0)
			Heyzap.HZInterstitialAd.Show();
	}
	
	
	public void setupBanner() {
		if (disableAds == 0) {
			Heyzap.HZBannerAd.AdDisplayListener displayListener = 
				delegate(string adState, string adTag) {
				if ( adState == "loaded" ) {
					showHZBanner();
				}
				if ( adState == "error" ) {
				}
				if ( adState == "click" ) {
				}
			};
			// Attach the listener.
			Heyzap.HZBannerAd.SetDisplayListener(displayListener);
			Heyzap.HZBannerShowOptions showOptions = new Heyzap.HZBannerShowOptions();
			showOptions.Position = Heyzap.HZBannerShowOptions.POSITION_TOP; 
			Heyzap.HZBannerAd.ShowWithOptions(showOptions);
		}
	}
	
	public void showHZBanner() {
		if (disableAds == 0) {
			Heyzap.HZBannerShowOptions showOptions = new Heyzap.HZBannerShowOptions();
			showOptions.Position = Heyzap.HZBannerShowOptions.POSITION_TOP;
			Heyzap.HZBannerAd.ShowWithOptions (showOptions);
		}
	}
	
	public static string extraAds() {
		return PlayerPrefs.GetString (EXTRA_ADS, "disable");
	}
	
	
	public static int getDeviceType() {
		return 0;
	}
	
	
	public static string getMoreGame() {
		return PlayerPrefs.GetString (MORE_GAME);
	}
	
	public static string getMoreGameText() {
		// Without the key the result is null; otherwise a clickable [url] link to getUrlMoreGame
		// is appended.
		if (!PlayerPrefs.HasKey (MORE_TEXT_GAME)) {
			return null;
		}
		return PlayerPrefs.GetString (MORE_TEXT_GAME)  + "[url=" + getUrlMoreGame () + "][u] Click [/u][/url]";
	}
	
	public static string getPackageNameAndroid() {
		return "YOUR_PACKAGE_NAME";
	}
	
	public static string getPackageNameIOS() {
		return "YOUR_PACKAGE_NAME";
	}
	
	public static string getPackageNameWin8() {
		return "YOUR_WIN8_APP_ID";
	}
	
	public static string getUrlMoreGame() {
		string link = PlayerPrefs.GetString(MORE_GAME);
		// A value starting with "http" is used as a full link; anything else is treated as a
		// package id and appended to the Play Store address, so a missing key gives the bare store
		// prefix.
		if (link.StartsWith ("http"))
			return link;
		return "https://play.google.com/store/apps/details?id=" + link;
		
	}
	
	public static string getUrlUpdate() {
		// Falls back to getPackageNameAndroid when no URL is stored.
		string link = PlayerPrefs.GetString (URL_ANDROID, getPackageNameAndroid ());
		if (link.StartsWith ("http"))
			return link;
		
		return "https://play.google.com/store/apps/details?id=" + link;
	}
	
	
	public static int getVersion() {
		// The default is the built version as text, so with no stored value this equals
		// SPConstant.Version; a stored string that is not an integer makes int.Parse throw.
		return int.Parse (PlayerPrefs.GetString (VERSION_ANDROID, SPConstant.Version + ""));
	}
	
	// Interstitial
	public static void HandleInterAdFailLoaded(object sender, System.EventArgs args)
	{
		print("----------HandleInterAdFailLoaded event failll------.");
	}
	
	public static void HandleInterAdLoaded(object sender, System.EventArgs args)
	{
		print ("----------HandleInterAdLoaded event loaded------.");
	}
	
	
	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
	}
	
	public static void hideBannerView() {
		Debug.Log ("hideBannerAd");
	}
	
	public static bool isDealCardNormal() {
		return true;
	}
	
	public static bool isUseFakeCard() {
		return false;
	}
	
	public static bool isWP8SmartBanner() {
		return false;
	}
	
	public static string keywordAds() {
		return PlayerPrefs.GetString (KEYWORD_ADS, "disable");
	}
	
	public static void loadInterAds() {
		print ("first load");
	}
	
	public void NewGameClick() {
		// Clears the saved game and the resume flag so the Room scene starts a new game.
		CacheUtils.Delete();
		SPConstant.RESUME = false;
		Application.LoadLevel ("Room");
	}
	
	
	
	
	
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus == false) {
		}
	}
	
		
	public void OnLeaderBoardClick() {
		if(GameManager.Instance.Authenticated) {
			GameManager.Instance.ShowLeaderboardUI();
		} else {
			// Sign-in runs asynchronously here; the flag lets Update show the leaderboard
			// afterwards.
			GameManager.Instance.Authenticate();
			flagShowLeaderBoard = true;
		}
	}
	
	
	public static float potScale() {
		return 2.2f;
	}
	
	public void QuitGame() {
		// timeToQuit returns 0.1, so the delayed path runs and the app quits after a tenth of a
		// second.
		if (timeToQuit () > 0) {
			StartCoroutine (quitAfter (timeToQuit ()));
		} else {
			Application.Quit ();
		}
	}
	
	IEnumerator quitAfter(float seconds) {
		yield return new WaitForSeconds (seconds);
		Application.Quit ();
	}
	
	
	public void resume() {
		// resume mode
		SPConstant.RESUME = true;
		// go to room
		Application.LoadLevel ("Room");
	}
	
	public static int scoreWinWhite() {
		return 7;
	}
	
	public static string sexAds() {
		return PlayerPrefs.GetString (SEX_ADS, "disable");
	}
	
	public static void showBannerAd() {
	}
	
	public static void showInterstitialAd(string location) {
	}
	
	public static float timeBonus() {
		// Stored values are strings; float.Parse throws if one cannot be parsed as a number.
		return  float.Parse (PlayerPrefs.GetString (TIME_BONUS, "2"));
	}
	
	public static float timeFault() {
		return  float.Parse (PlayerPrefs.GetString (TIME_FAULT, "2"));
	}
	
	public static float timeGameOver () {
		return  float.Parse (PlayerPrefs.GetString (TIME_GAME_OVER, "3"));
	}
	
	public static float timeHideBanner () {
		return float.Parse (PlayerPrefs.GetString (TIME_HIDE_BANNER, "10"));
	}
	
	public static float timeResetCycle () {
		// Unlike the other timers, surrounding whitespace is trimmed before parsing.
		return float.Parse (PlayerPrefs.GetString (TIME_RESET_CYCLE, "1").Trim());
	}
	
	public static float timeShowBanner () {
		return float.Parse (PlayerPrefs.GetString (TIME_SHOW_BANNER, "70"));
	}
	
	public static float timeToQuit () {
		return 0.1f;
	}
	
	public static float timeWin () {
		return  float.Parse (PlayerPrefs.GetString (TIME_WIN, "2"));
	}
	
	public static int total_ak_deuce() {
		return 3;
	}
	
	public static int total_ak_four() {
		return 7;
	}
	
	public static int total_ak_pair_deuce() {
		return 5;
	}
	
	public static int total_StraightPair() {
		return 7;
	}
	
	public static int totalFailDeuce() {
		return 3;
	}
	

	
	public static int totalLoseToFake() {
		return 0;
	}
	
	// Update is called once per frame
	void Update() {
		// Escape, which is the Android back button, calls QuitGame on every press.
		if (Input.GetKeyDown(KeyCode.Escape))
			QuitGame();
		// if we're authenticating, just do nothing
		bool authenticationInProgress = GameManager.Instance.Authenticating;
		bool authenticated = GameManager.Instance.Authenticated;
		// Nothing happens while sign-in is still in progress; once it ends, a pending request is
		// shown only if sign-in succeeded.
		if (!authenticationInProgress) {
			if (authenticated && flagShowLeaderBoard) {
				GameManager.Instance.ShowLeaderboardUI();
				
				flagShowLeaderBoard = false;
			}
		}
	}
}
