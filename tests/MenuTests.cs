/*
 * Drives the MainMenu scene through the program's text commands and checks what each menu button
 * leaves behind: the version label, sign-in, which ads were shown, the Resume button, the saved
 * round in PlayerPrefs, leaderboard show counts, quitting and the update popup. The assertions
 * only hold when a test starts with empty prefs, no ads shown and a signed-in GameManager, since
 * several of them check those first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu's jobs, through the MainMenu scene the start builds.</summary>
public class MenuTests : TableTest
{
	/// <summary>
	/// Sign-in happens only on the first opening: after SignOut and one played game, reopening
	/// leaves the player signed out. The same reopening shows the top banner and then an
	/// interstitial, and shows Resume.
	/// </summary>
	[Fact]
	public void OpeningShowsVersionSignsInOnceSetsUpAdsAndOffersResumeAfterAGame()
	{
		Load("MainMenu");
		Program.Settle();
		Assert.Contains("Version: Version 24", Program.Screen());
		Assert.True(GameManager.Instance.Authenticated);
		Assert.Empty(Heyzap.HeyzapAds.shown);
		Assert.False(Scenes.menuResumeButton.activeSelf);

		GameManager.Instance.SignOut();
		CacheUtils.plusTotalPlayed();
		Load("MainMenu");
		Program.Settle();
		Assert.False(GameManager.Instance.Authenticated);
		Assert.Equal(new[] { "banner top", "interstitial" }, Heyzap.HeyzapAds.shown);
		Assert.True(Scenes.menuResumeButton.activeSelf);
	}

	[Fact]
	public void NewGameDeletesTheSavedRoundAndLoadsTheRoom()
	{
		// A saved round joins seats with '@'; each seat is its index, name, passed flag and its
		// cards joined by '-'.
		PlayerPrefs.SetString("p1-info", "0,Ann,False,3s@1,Bo,False,4s");
		SPConstant.RESUME = true;
		Load("MainMenu");
		Command("new");
		Assert.Equal("Room", Application.loadedLevelName);
		Assert.False(SPConstant.RESUME);
		Assert.False(PlayerPrefs.HasKey("p1-info"));
	}

	[Fact]
	public void ResumeBringsBackNamesScoresHandsPotTurnPassesAndWhoFinished()
	{
		PlayerPrefs.SetInt("Player0", 7);
		PlayerPrefs.SetInt("Player2", -3);
		// Seat 2 is absent from the string, so it has gone out: its hand comes back empty while
		// its stored Player2 score of -3 still applies. Bo's flag is True, so seat 1 resumes as
		// passed. The pot "1,Ts-Th" is the cache form of a pair, and Ann as actor gives the person
		// the turn.
		PlayerPrefs.SetString("p1-info", "0,Ann,False,3s-6c-9d-Kh@1,Bo,True,4s-5s@3,Di,False,7h-8h-Jc");
		PlayerPrefs.SetString("p1-evalue", "1,Ts-Th");
		PlayerPrefs.SetString("p1-actor-name", "Ann");
		PlayerPrefs.SetString("p1-focus-name", "Di");
		CacheUtils.plusTotalPlayed();
		Load("MainMenu");
		Command("resume");
		Assert.True(SPConstant.RESUME);
		string screen = Command("start");

		Assert.Equal(7, Seat(0).score);
		Assert.Equal(-3, Seat(2).score);
		Assert.Equal("3s 6c 9d Kh", Hand(0));
		Assert.Equal("4s 5s", Hand(1));
		Assert.Equal(string.Empty, Hand(2));
		Assert.Equal("7h 8h Jc", Hand(3));
		// The pot's two cards may come back in either order, so both are accepted.
		Assert.Matches("pot: (Ts Th|Th Ts)\n", screen);
		Assert.True(Seat(1).IsPassTurn);
		Assert.True(Scenes.seats[1].passIcon.gameObject.activeSelf);
		Assert.True(PersonCanAct());
		Assert.True(Scenes.passButton.gameObject.activeSelf);
		Assert.Contains("seat 0  Ann", screen);
		// Resuming does not count a new game: the one game counted above is still the total.
		Assert.Equal(1, CacheUtils.getPlayed());
		Assert.DoesNotContain(Seat(2), Scenes.table.getHasTurnPlayers());

		// Back and Resume again: the seat that had gone out keeps its name.
		string gone = Seat(2).getNickName();
		Command("back");
		Command("resume");
		Assert.Contains("seat 2  " + gone, Command("start"));
	}

	[Fact]
	public void LeaderboardSignsInWhenNeededThenShows()
	{
		Load("MainMenu");
		int shown = GameManager.Instance.shownCount;
		GameManager.Instance.SignOut();
		Command("leaderboard");
		Assert.True(GameManager.Instance.Authenticated);
		Assert.Equal(shown + 1, GameManager.Instance.shownCount);

		Load("Room");
		Command("start");
		GameManager.Instance.SignOut();
		Command("leaderboard");
		Command("leaderboard");
		Assert.Equal(shown + 3, GameManager.Instance.shownCount);
	}

	[Fact]
	public void EscapeQuitsTheProgram()
	{
		Load("MainMenu");
		Program.Settle();
		// A null result means the command was accepted. One frame is not enough for the quit to
		// land; Settle has to run further frames first.
		Assert.Null(Program.Execute("quit"));
		EngineLoop.Step();
		Assert.False(Application.quitRequested);
		Program.Settle();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void UpdatePopupOpensForANewerVersion()
	{
		Load("MainMenu");
		Assert.False(Scenes.updatePopup.activeSelf);
		// With no stored Android version the popup stays shut and the update button is refused
		// with this message.
		Assert.Equal("That button is not shown.", Program.Execute("update"));

		// A stored version of "25" is taken as newer than the running one, so the next opening
		// shows the popup; the stored URL value becomes the Play Store id.
		PlayerPrefs.SetString("VERSION_ANDROID", "25");
		PlayerPrefs.SetString("URL_ANDROID", "market.example.game");
		Load("MainMenu");
		Assert.True(Scenes.updatePopup.activeSelf);
		Command("update");
		Assert.Equal("https://play.google.com/store/apps/details?id=market.example.game", Application.openedURLs.Single());
		Command("close");
		Assert.False(Scenes.updatePopup.activeSelf);
	}
}
