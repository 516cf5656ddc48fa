/*
 * Plays rounds in the Room scene by sending the program's text commands for the person's seat and
 * stepping EngineLoop frames for the bots, then reads the table's state: hands, pot, scores, turn
 * and pass icons, buttons, saved prefs, played sounds and the log. Most tests set up a round by
 * resuming a saved one with fixed hands, so each outcome follows from known cards. The helpers
 * read what a player would see: a card's face, the turn and pass icons, and frames stepped until a
 * condition holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SouthernPoker;
using UnityEngine;
using Xunit;

/// <summary>The table's jobs, through the Room scene the start builds; the person's
/// seat is driven by the start's own commands (taps through OnPress, the buttons' calls).</summary>
public class TableJobsTests : TableTest
{
	/// <summary>
	/// A card is face up when its first child object is active.
	/// </summary>
	private static bool FaceUp(OfflineCard card)
	{
		return card.transform.GetChild(0).gameObject.activeSelf;
	}

	private static bool TurnIcon(int seat)
	{
		return Scenes.seats[seat].fireIcon.gameObject.activeSelf;
	}

	private static bool PassIcon(int seat)
	{
		return Scenes.seats[seat].passIcon.gameObject.activeSelf;
	}

	private static void StepUntil(Func<bool> done)
	{
		// Stepping stops after 20000 frames, and the assert then fails instead of letting a stuck
		// game hang the test run.
		for (int i = 0; i < 20000 && !done(); i++)
		{
			EngineLoop.Step();
		}
		Assert.True(done());
	}

	/// <summary>The person plays the lowest card of the hand, as a free lead.</summary>
	private static void PlayLowest()
	{
		// Hands are kept sorted, so index 0 is the lowest card. A null from Execute means the
		// command was accepted.
		Assert.Null(Program.Execute("tap " + Seat(0).getCardList()[0].toCacheString()));
		Assert.Null(Program.Execute("play"));
	}

	[Fact]
	public void StartDealsThirteenDistinctSortedCardsToEachSeatAndTheFirstPlayerLeads()
	{
		PlayerPrefs.SetInt("Player1", 9);
		Load("Room");
		// Before start the play button is not shown, so the command is refused with this message.
		Assert.Equal("That button is not shown.", Program.Execute("play"));
		Command("start");

		List<OfflineCard> all = new List<OfflineCard>();
		for (int i = 0; i < 4; i++)
		{
			List<OfflineCard> hand = Seat(i).getCardList();
			Assert.Equal(13, hand.Count);
			// Each hand is sorted by hashCode, and the seat's grid holds the same cards in the
			// same order; only seat 0's cards are face up.
			Assert.Equal(hand.OrderBy(c => c.hashCode()), hand);
			Assert.Equal(hand, Scenes.seats[i].grid.GetChildList().Select(t => t.GetComponent<OfflineCard>()));
			Assert.All(hand, c => Assert.Equal(i == 0, FaceUp(c)));
			Assert.Equal(Seat(i).getNickName(), Scenes.seats[i].nickName.text);
			all.AddRange(hand);
		}
		Assert.Equal(52, all.Select(c => c.hashCode()).Distinct().Count());
		// Starting a new game removes the stored Player1 score.
		Assert.False(PlayerPrefs.HasKey("Player1"));
		Assert.True(TurnIcon(0));
		Assert.True(PersonCanAct());
		// The first player leads freely, so there is nothing to pass on and Pass stays hidden.
		Assert.False(Scenes.passButton.gameObject.activeSelf);
		Assert.Equal(1, CacheUtils.getPlayed());
	}

	[Fact]
	public void TapsRaiseCardsCompleteAGroupAndPlayIsEnabledOnlyForAWinningHand()
	{
		StartWithHands("3s 4c 9h 9s", "5s 6s", "7s 8s", "Js Qs");
		// A single 3s is a valid lead. Adding 9h makes an invalid pair, so Play turns off.
		// Lowering 3s again leaves 9h alone, and Play turns back on.
		Command("tap 3s");
		Assert.True(Seat(0).getCardList()[0].getSelected());
		Assert.True(Scenes.playButton.isEnabled);
		Command("tap 9h");
		Assert.False(Scenes.playButton.isEnabled);
		Command("tap 3s");
		Assert.False(Seat(0).getCardList()[0].getSelected());
		Assert.True(Scenes.playButton.isEnabled);

		ResumeRound("0,Ann,False,3s-6c-6d-8h-9s-9c@1,Bo,False,4s-5s@3,Di,False,7h-Jc", "1,5c-5h", "Ann", "Di");
		// Against the pair 5c 5h, one tap on 6c raises the pair 6c 6d, shown in brackets. Tapping
		// 6d lowers it, leaving a single that can't beat a pair.
		string screen = Command("tap 6c");
		Assert.Contains("your hand: 3s [6c] [6d] 8h 9s 9c", screen);
		Assert.True(Scenes.playButton.isEnabled);
		Command("tap 6d");
		Assert.False(Scenes.playButton.isEnabled);
		Assert.Equal("Play is disabled: the chosen cards don't make a hand that beats the pot.", Program.Execute("play"));
	}

	[Fact]
	public void PlayMovesTheCardsToThePotABombOnATwoIsScoredOnceWhoeverPlaysItAndTheTurnMovesOn()
	{
		ResumeRound("0,Ann,False,3s-3h-4s-4h-5c-5d-9c@1,Bo,False,6s-7s@2,Cy,False,8s-Ts@3,Di,False,Jh-Qh", "0,2h", "Ann", "Di");
		// Tapping 4s against 2h raises the whole run 3s to 5d, three pairs that cut the 2, leaving
		// only 9c in hand.
		Assert.Null(Program.Execute("tap 4s"));
		Assert.True(Scenes.playButton.isEnabled);
		Assert.Null(Program.Execute("play"));
		Assert.Equal("9c", Hand(0));
		// Only active children are counted, and the 2h that was cut is still among them next to
		// the run.
		List<OfflineCard> pot = Scenes.pot.GetComponent<UIGrid>().GetChildList()
			.Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<OfflineCard>()).ToList();
		Assert.Equal("3s 3h 4s 4h 5c 5d 2h", Symbols(pot.OrderBy(c => c.hashCode())));
		Assert.All(pot, c => Assert.True(FaceUp(c)));
		Assert.Equal(MainMenu.total_ak_deuce(), Seat(0).score);
		// Di played the 2 and pays total_ak_deuce to the person. The turn then passes to Bo, so
		// the person can't act.
		Assert.Equal(-MainMenu.total_ak_deuce(), Seat(3).score);
		Assert.Same(Seat(1), Scenes.table.getActor());
		Assert.False(PersonCanAct());

		// A bot's bomb on the person's 2 is scored once, as the person's is.
		ResumeRound("0,Ann,False,2h-3s-4c@1,Bo,False,6s-6c-6d-6h-9s@2,Cy,False,8s-Ts@3,Di,False,Jh-Qh", "0,Kh", "Ann", "Di");
		int[] before = { Seat(0).score, Seat(1).score };
		Command("tap 2h");
		Command("play");
		// Bo answers the person's 2h with four 6s, keeping 9s. The scores move by a single
		// total_ak_deuce, once each.
		Assert.Equal("9s", Hand(1));
		Assert.Equal(before[0] - MainMenu.total_ak_deuce(), Seat(0).score);
		Assert.Equal(before[1] + MainMenu.total_ak_deuce(), Seat(1).score);
	}

	[Fact]
	public void APassIsMarkedAndSkippedUntilTheRoundEndsUnlessThePasserCanCutATwo()
	{
		ResumeRound("0,Ann,False,3s-4c-6d-9h@1,Bo,False,4s-5s-Kd@2,Cy,False,8s-Ts-Qd@3,Di,False,Jh-Qh", "0,5h", "Ann", "Di");
		// After passing on 5h, the person is marked with the icon and the turn moves to Bo. Once
		// the bots can't beat the pot, the round ends and the pass mark is cleared.
		Assert.Null(Program.Execute("pass"));
		Assert.True(Seat(0).IsPassTurn);
		Assert.True(PassIcon(0));
		Assert.Same(Seat(1), Scenes.table.getActor());
		Program.Settle();
		Assert.True(PersonCanAct());
		Assert.False(Seat(0).IsPassTurn);
		Assert.False(PassIcon(0));

		// A passed player holding four pairs in a row still gets the turn against a 2.
		ResumeRound("0,Ann,True,3s-3h-4s-4h-5c-5d-6c-6d@1,Bo,False,6s-7s@3,Di,False,Jh-Qh", "0,2h", "Ann", "Di");
		// Though saved as passed, the person holds four pairs in a row, 3 to 6, so the turn comes
		// back against the 2.
		Assert.True(PersonCanAct());
		Assert.True(Seat(0).IsPassTurn);
		// Without them the passed player is skipped.
		PlayerPrefs.SetString("p1-info", "0,Ann,True,3s-3h-4s-6h-8c-9d@1,Bo,False,6s-7s@3,Di,False,Jh-Qh");
		Load("Room");
		Assert.Null(Program.Execute("start"));
		// Frames run until either seat 1 shows the turn icon or the person could act; it must be
		// Bo's turn, so the passer was skipped.
		StepUntil(() => TurnIcon(1) || PersonCanAct());
		Assert.False(PersonCanAct());
	}

	[Fact]
	public void EachBotActsOncePerTurnAfterItsThinkingTime()
	{
		Load("Room");
		Command("start");
		PlayLowest();
		int[] cards = Enumerable.Range(0, 4).Select(i => Seat(i).getCardList().Count).ToArray();
		bool[] passed = new bool[4];
		int[] acts = new int[4];
		double played = EngineLoop.time;
		double firstAct = 0;
		StepUntil(() =>
		{
			for (int i = 1; i < 4; i++)
			{
				// A bot counts as having acted when its hand shrinks or its pass icon newly
				// appears. Both are checked each frame, so each act is counted once.
				bool act = Seat(i).getCardList().Count < cards[i] || (PassIcon(i) && !passed[i]);
				cards[i] = Seat(i).getCardList().Count;
				passed[i] = PassIcon(i);
				if (act)
				{
					acts[i]++;
					// firstAct stays 0 until the first bot acts, then keeps that frame's time.
					firstAct = firstAct == 0 ? EngineLoop.time : firstAct;
				}
			}
			return PersonCanAct();
		});
		Assert.Equal(new[] { 0, 1, 1, 1 }, acts);
		// Each bot acts exactly once before the turn returns, and the first act comes no sooner
		// than BotThinkingTime after the person's play.
		Assert.True(firstAct - played >= SPConstant.BotThinkingTime);
	}

	[Fact]
	public void WhenEveryoneElsePassesThePotClearsAndTheLastPlayerLeadsFreely()
	{
		ResumeRound("0,Ann,False,2h-3s-4c@1,Bo,False,5s-7d@2,Cy,False,6s-8d@3,Di,False,9s-Jd", null, "Ann", "Di");
		Assert.False(Scenes.passButton.gameObject.activeSelf);
		Command("tap 2h");
		// No bot can beat the 2h, so the pot clears and the person leads again with a free lead:
		// no Pass button, no pass marks, and Bo's hand is untouched.
		string screen = Command("play");
		Assert.True(PersonCanAct());
		Assert.False(Scenes.passButton.gameObject.activeSelf);
		Assert.Contains("pot:\n", screen);
		Assert.All(Enumerable.Range(0, 4), i => Assert.False(Seat(i).IsPassTurn || PassIcon(i)));
		Assert.Equal("5s 7d", Hand(1));
		Command("tap 3s");
		Assert.True(Scenes.playButton.isEnabled);
	}

	[Fact]
	public void FinishingPlacesTheWinnerAndTheGameEndScoresSavesPostsAndDealsTheNext()
	{
		// Ads are turned on so the game's end can show the interstitial checked below.
		MainMenu.disableAds = 0;
		PlayerPrefs.SetInt(SPConstant.KEY_MOST_PLAY, 4);
		ResumeRound("0,Ann,False,2h@1,Bo,False,3s-6d@2,Cy,False,4s-8d@3,Di,False,5s-2c-2d", null, "Ann", "Di");
		Command("start");
		Assert.False(Scenes.finishButton.gameObject.activeSelf);
		// Playing the last card, 2h, makes the person the winner, scored MAX and counted as one
		// win; the Finish button then appears.
		Program.Execute("tap 2h");
		Program.Execute("play");
		Assert.Equal(MAX, Seat(0).score);
		Assert.Equal(1, CacheUtils.getWon());
		Assert.True(Scenes.finishButton.gameObject.activeSelf);

		StepUntil(() => Scenes.scoreBoard.activeSelf);
		// Exactly one bot still holds cards. It pays the penalty for its leftovers, and the three
		// bots' scores sum to 0, so the bots that went out gain that penalty between them.
		OfflinePlayer loser = Enumerable.Range(1, 3).Select(Seat).Single(p => p.getCardList().Count > 0);
		int penalty = OfflineBotUtils.checkLeftoverPenalty(new List<OfflineCard>(loser.getCardList()));
		Assert.Equal(-penalty, loser.score);
		Assert.Equal(0, Enumerable.Range(1, 3).Select(Seat).Sum(p => p.score));
		// At the game's end the saved round is deleted, the most-played count goes from 4 to 5,
		// and that count and the winner's MAX are posted to the two leaderboards.
		Assert.False(PlayerPrefs.HasKey("p1-info"));
		Assert.Equal(5, PlayerPrefs.GetInt(SPConstant.KEY_MOST_PLAY));
		Assert.Equal(5, GameManager.Instance.GetScore(SPConstant.LEADER_BOARD_MOST_PLAY));
		Assert.Equal(MAX, GameManager.Instance.GetScore(SPConstant.LEADER_BOARD_HIGH_SCORE));
		Assert.Contains("interstitial", Heyzap.HeyzapAds.shown);

		// The next game is dealt with 13 cards each. The winner leads it and keeps its score.
		Program.Settle();
		Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(13, Seat(i).getCardList().Count));
		Assert.True(PersonCanAct());
		Assert.True(TurnIcon(0));
		Assert.Equal(MAX, Seat(0).score);
	}

	private const int MAX = 4;

	[Fact]
	public void FinishDuringAGameMakesTheBotsActAtOnce()
	{
		Load("Room");
		Command("start");
		Command("start");
		Assert.False(Scenes.finishButton.gameObject.activeSelf);
		// A card symbol is two characters and they are joined by spaces, so a shorter string means
		// seat 1 has fewer cards.
		int before = Hand(1).Length;
		PlayLowest();
		// Within 0.2 seconds of frames after the person's play, seat 1 must have played or passed.
		Frames(0.2f);
		Assert.True(Hand(1).Length < before || PassIcon(1));
	}

	[Fact]
	public void BackSavesTheRoundAndResumeGivesBackTheSameHandsAndTurn()
	{
		Load("MainMenu");
		Command("new");
		Command("start");
		PlayLowest();
		Program.Settle();
		string[] hands = Enumerable.Range(0, 4).Select(Hand).ToArray();
		bool[] passes = Enumerable.Range(0, 4).Select(i => Seat(i).IsPassTurn).ToArray();
		Command("back");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Back saves the round with an entry for every seat, even those that have gone out.
		Assert.Equal(4, PlayerPrefs.GetString("p1-info").Split('@').Length);

		Command("resume");
		Command("start");
		// After Resume the hands, pass marks and turn are as they were before Back.
		Assert.Equal(hands, Enumerable.Range(0, 4).Select(Hand).ToArray());
		Assert.Equal(passes, Enumerable.Range(0, 4).Select(i => Seat(i).IsPassTurn).ToArray());
		Assert.True(PersonCanAct());
		Assert.True(TurnIcon(0));
	}

	[Fact]
	public void SoundTurnsOffAndOn()
	{
		Load("Room");
		Command("start");
		Assert.Contains(NGUITools.playedClips, c => c.name == "deal");
		Command("sound");
		// Clips are counted after sound is turned off, so any play with sound off adds nothing to
		// this count.
		int played = NGUITools.playedClips.Count;
		Assert.Contains("sound: off", Program.Screen());
		Program.Execute("tap " + Seat(0).getCardList()[0].toCacheString());
		Program.Execute("play");
		Assert.Equal(played, NGUITools.playedClips.Count);
		Command("sound");
		Program.Settle();
		// After sound comes back on, the bots' turns add clips unless all three only passed.
		Assert.True(NGUITools.playedClips.Count > played || Enumerable.Range(1, 3).All(PassIcon));
	}

	[Fact]
	public void PresetHandsDebugCardsStartAndBalancingDeals()
	{
		StartWithHands("3s 4c 9h 9s", "5s 6s", "7s 8s", "Js Qs 2h");
		// A preset hand is sorted like a dealt one, so "9h 9s" comes back as 9s 9h.
		Assert.Equal("3s 4c 9s 9h", Hand(0));
		Assert.Equal("Js Qs 2h", Hand(3));

		Application.RegisterScene("Room served", () =>
		{
			// The same Room scene, with DebugCards' userServer turned on before start, still deals
			// 13 cards to each seat and gives the person the first turn.
			Scenes.BuildRoom();
			Scenes.table.GetComponent<DebugCards>().userServer = true;
		});
		Load("Room served");
		Program.Settle();
		Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(13, Seat(i).getCardList().Count));
		Assert.True(PersonCanAct());

		int[] scores = { 0, 10, 5, -3 };
		for (int i = 0; i < 4; i++)
		{
			// Stored scores of 0, 10, 5 and -3 mark Player3 as the lowest, with RESUME set so the
			// scores are read back.
			PlayerPrefs.SetInt("Player" + i, scores[i]);
		}
		SPConstant.RESUME = true;
		Load("Room");
		Command("start");
		Match dealt = Regex.Matches(Log(), "Deal for Player3: (\\d+)").Last();
		// The log for Player3 reports fewer than 13 cards dealt in that step, yet the seat still
		// ends with a full 13.
		Assert.True(int.Parse(dealt.Groups[1].Value) < 13);
		Assert.Equal(13, Seat(3).getCardList().Count);
	}

	[Fact]
	public void FoundFourTestLogsSeatThreesGroups()
	{
		StartWithHands("3s", "5s", "7s", "9s 9h 9c 9d");
		int lines = Log().Split('\n').Length;
		// Seat 3 holds four 9s, and the call adds exactly one line to the log.
		Scenes.table.foundFourTest(4);
		Assert.Equal(lines + 1, Log().Split('\n').Length);
	}
}
