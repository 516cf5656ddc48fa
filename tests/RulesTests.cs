/*
 * Calls the rule classes directly, with cards built from symbols such as "9h", and checks their
 * answers: hand types, which hand beats which, bombs on 2s, instant wins, kill scoring, bot
 * choices, fake groups, suggestions, the deck, card symbols and scores, cache strings, rankings,
 * the referrer and the camera viewport. Tests that need seats load the Room scene first and use
 * its players without starting a game, so hands are only what the test adds.
 */
using System;
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;
using Xunit;

/// <summary>The rules underneath the jobs: hand types, beating, bombs, bots, suggestions, the deck.</summary>
public class RulesTests : TableTest
{
	/// <summary>
	/// getEvalueCard returns null for cards that make no hand, and that null is passed through;
	/// otherwise this is the type number.
	/// </summary>
	private static int? TypeOf(string cards)
	{
		EvalueResult e = HandEvaluator.getEvalueCard(Cards(cards));
		return e == null ? (int?)null : e.getHandValueType();
	}

	/// <summary>
	/// A null pot stands for a free lead, for which checkValid gets null in place of an evaluated
	/// pot.
	/// </summary>
	private static bool Beats(string cards, string pot)
	{
		return HandEvaluator.checkValid(Cards(cards), pot == null ? null : HandEvaluator.getEvalueCard(Cards(pot)));
	}

	/// <summary>
	/// Straights run on consecutive ranks whatever the order or suits, and 2 can't end a run ("Ks
	/// As 2s" is no hand). Three consecutive pairs are their own type, but a gap (4s 4h to 6c 6d)
	/// or a triple with a single makes no hand.
	/// </summary>
	[Fact]
	public void HandTypes()
	{
		Assert.Equal(HandValueType.HIGH_CARD, TypeOf("9h"));
		Assert.Equal(HandValueType.ONE_PAIR, TypeOf("9h 9s"));
		Assert.Equal(HandValueType.THREE_OF_A_KIND, TypeOf("9h 9s 9c"));
		Assert.Equal(HandValueType.FOUR_OF_A_KIND, TypeOf("9h 9s 9c 9d"));
		Assert.Equal(HandValueType.STRAIGHT, TypeOf("5h 3s 4c"));
		Assert.Equal(HandValueType.STRAIGHT, TypeOf("9h Ts Jc Qd Kh"));
		Assert.Equal(HandValueType.STRAIGHT_TWO_PAIR, TypeOf("3s 3h 4s 4h 5c 5d"));
		Assert.Equal(HandValueType.TWELVE_CARD_STRAIGHT, TypeOf("3s 4s 5s 6s 7s 8s 9s Ts Js Qs Ks As"));
		Assert.Null(TypeOf("9h Ts"));
		Assert.Null(TypeOf("Ks As 2s"));
		Assert.Null(TypeOf("3s 3h 4s 4h 6c 6d"));
		Assert.Null(TypeOf("3s 3h 3c 4s"));
	}

	[Fact]
	public void CheckValidBeatsByTypeSizeRankAndSuit()
	{
		// An empty play never beats anything, not even on a free lead.
		Assert.False(HandEvaluator.checkValid(new List<OfflineCard>(), null));
		Assert.False(Beats("3s 5h", null));
		Assert.True(Beats("3s", null));
		Assert.True(Beats("7h", "6s"));
		// Equal ranks are decided by suit: 6h beats 6s. For pairs the top card decides, so 8s 8h
		// beats 8c 8d (h above d), while 8s 8c loses to 8h 8d.
		Assert.True(Beats("6h", "6s"));
		Assert.False(Beats("6s", "6h"));
		Assert.False(Beats("5h", "6s"));
		Assert.True(Beats("8s 8h", "8c 8d"));
		Assert.False(Beats("8s 8c", "8h 8d"));
		Assert.False(Beats("9s 9h", "8c"));
		Assert.True(Beats("4s 5h 6c", "3s 4c 5d"));
		// A run must match the pot's length: four cards can't answer three. Among equal runs the
		// top card's suit decides, here Qc over Qs.
		Assert.False(Beats("4s 5h 6c 7d", "3s 4c 5d"));
		Assert.True(Beats("Ts Jh Qc", "Th Jc Qs"));
	}

	[Fact]
	public void BombsCutTwosAndEachOther()
	{
		// Three pairs in a row cut a single 2 but not a pair of 2s; four pairs in a row, or four
		// of a kind, cut either. Four of a kind also cuts three pairs, and four pairs cut four of
		// a kind.
		Assert.True(Beats("3s 3h 4s 4h 5c 5d", "2h"));
		Assert.True(Beats("7s 7h 7c 7d", "2h"));
		Assert.False(Beats("3s 3h 4s 4h 5c 5d", "2h 2s"));
		Assert.True(Beats("3s 3h 4s 4h 5c 5d 6s 6h", "2h 2s"));
		Assert.True(Beats("7s 7h 7c 7d", "2h 2s"));
		Assert.True(Beats("7s 7h 7c 7d", "3s 3h 4s 4h 5c 5d"));
		Assert.True(Beats("3s 3h 4s 4h 5c 5d 6s 6h", "7s 7h 7c 7d"));
		Assert.False(Beats("3s 3h 4s 4h 5c 5d", "7s 7h 7c 7d"));
		// Four of a kind is no answer to a plain King, so a bomb only counts against 2s or another
		// bomb.
		Assert.False(Beats("7s 7h 7c 7d", "Kc"));
	}

	[Fact]
	public void CheckForWinFindsInstantWins()
	{
		// The count is the number of winning cards returned: six pairs, even of ranks that don't
		// touch, give 12; four 2s give 4; five pairs in a row give 10.
		Assert.Equal(12, HandEvaluator.checkForWinST(Cards("3s 3h 5s 5h 7c 7d 9s 9h Jc Jd Ks Kh 2c")).Count);
		Assert.Equal(4, HandEvaluator.checkForWinST(Cards("2s 2h 2c 2d 5s 7h 9c Jd")).Count);
		Assert.Equal(10, HandEvaluator.checkForWinST(Cards("3s 3h 4s 4h 5c 5d 6s 6h 7c 7d Jc")).Count);
		Assert.Equal(12, HandEvaluator.checkForWinST(Cards("3s 4s 5s 6s 7s 8s 9s Ts Js Qs Ks As Ah")).Count);
		// A twelve-card straight from 3 to A wins even with mixed suits; the thirteenth card, here
		// 2h, is left out.
		Assert.Equal(12, HandEvaluator.checkForWinST(Cards("3s 4s 5h 6s 7s 8s 9s Ts Js Qs Ks As 2h")).Count);
		// Scattered singles and one pair make no instant win, which is reported as null.
		Assert.Null(HandEvaluator.checkForWinST(Cards("3s 3h 4s 5h 7c 8d 9s Th Jc Qd Kh Ac 2c")));
	}

	[Fact]
	public void KillingATwoScoresAndCostsWhileTheLoserHoldsCards()
	{
		Load("Room");
		OfflinePlayer killer = Seat(1);
		OfflinePlayer loser = Seat(2);
		// The loser is given a card because scoring only happens while the beaten player still
		// holds cards.
		loser.getCardList().Add(Cards("5s")[0]);
		EvalueResult two = HandEvaluator.getEvalueCard(Cards("2h"));
		// The first hand is the pot being cut and the second the cut; three pairs on a single 2
		// move total_ak_deuce from the loser to the killer.
		HandEvaluator.playerKillOrFault(two, HandEvaluator.getEvalueCard(Cards("3s 3h 4s 4h 5c 5d")), killer, loser);
		Assert.Equal(MainMenu.total_ak_deuce(), killer.score);
		Assert.Equal(-MainMenu.total_ak_deuce(), loser.score);

		// The loser's score is not checked here, but the line below shows it also paid
		// total_ak_pair_deuce.
		HandEvaluator.playerKillOrFault(HandEvaluator.getEvalueCard(Cards("2h 2s")), HandEvaluator.getEvalueCard(Cards("7s 7h 7c 7d")), killer, loser);
		Assert.Equal(MainMenu.total_ak_deuce() + MainMenu.total_ak_pair_deuce(), killer.score);

		killer.getCardList().Add(Cards("6s")[0]);
		// Roles swap: four pairs cut the four of a kind, and seat 1, now given a 6s so it still
		// holds cards, pays total_ak_four to seat 2.
		HandEvaluator.playerKillOrFault(HandEvaluator.getEvalueCard(Cards("7s 7h 7c 7d")), HandEvaluator.getEvalueCard(Cards("3s 3h 4s 4h 5c 5d 6s 6h")), loser, killer);
		Assert.Equal(-MainMenu.total_ak_deuce() - MainMenu.total_ak_pair_deuce() + MainMenu.total_ak_four(), loser.score);

		// No score when the beaten player has already gone out, nor for a plain beat.
		Seat(3).score = 0;
		// Seat 0 was given no cards, so it counts as gone out and the cut scores nothing; 6h on 5h
		// is a plain beat and scores nothing either.
		HandEvaluator.playerKillOrFault(two, HandEvaluator.getEvalueCard(Cards("7s 7h 7c 7d")), Seat(3), Seat(0));
		HandEvaluator.playerKillOrFault(HandEvaluator.getEvalueCard(Cards("5h")), HandEvaluator.getEvalueCard(Cards("6h")), Seat(3), loser);
		Assert.Equal(0, Seat(3).score);
	}

	[Fact]
	public void BotsBeatThePotOrPassAndBombATwo()
	{
		Load("Room");
		// Every seat gets four cards so that the seats passed to the bot still hold cards.
		for (int i = 0; i < 4; i++)
		{
			Seat(i).getCardList().AddRange(Cards("6d 6h 6s Qh"));
		}
		EvalueResult five = HandEvaluator.getEvalueCard(Cards("5h"));
		// The bot answers 5h with exactly one card that checkValid accepts as a beat.
		List<OfflineCard> play = OfflineBotExecutes.getCards("bot", Cards("3s 4c 9d Jh"), five, 0, null, Seat(1));
		Assert.Single(play);
		Assert.True(HandEvaluator.checkValid(play, five));

		// When nothing in the hand beats the pot, the result is empty, which is a pass.
		Assert.Empty(OfflineBotExecutes.getCards("bot", Cards("3s 4c 5d"), HandEvaluator.getEvalueCard(Cards("Ks")), 0, null, Seat(1)));
		Assert.Empty(OfflineBotExecutes.getCards("bot", Cards("3s 4c 9d"), HandEvaluator.getEvalueCard(Cards("8s 8h")), 0, null, Seat(1)));

		EvalueResult pair = HandEvaluator.getEvalueCard(Cards("8s 8h"));
		play = OfflineBotExecutes.getCards("bot", Cards("3s 9c 9d Jh Qs"), pair, 0, null, Seat(1));
		Assert.Equal("9c 9d", Symbols(play));

		EvalueResult two = HandEvaluator.getEvalueCard(Cards("2h"));
		// Against a 2, the bot spends four 7s rather than a single.
		play = OfflineBotExecutes.getCards("bot", Cards("4s 7s 7h 7c 7d Jh"), two, 0, Seat(2), Seat(1));
		Assert.Equal(HandValueType.FOUR_OF_A_KIND, HandEvaluator.getEvalueCard(play).getHandValueType());

		List<OfflineCard> lead = OfflineBotExecutes.getCards("bot", Cards("3s 5h 8c Jd Ks"), null, 0, null, Seat(1));
		Assert.True(HandEvaluator.checkValid(lead, null));
		// RandomMoreCards picks out the three-card run 3s 4h 5c from the hand.
		Assert.Equal("3s 4h 5c", Symbols(OfflineBotExecutes.RandomMoreCards(Cards("3s 4h 5c 9d Ks"), 0, Seat(1))));

		// A pair of 2s is bombed by a run of four pairs or four of a kind of any rank.
		EvalueResult twos = HandEvaluator.getEvalueCard(Cards("2s 2h"));
		// Eight cards are the four pairs 3 to 6; the 9c is left out.
		Assert.Equal(8, OfflineBotExecutes.getCards("bot", Cards("3s 3h 4s 4h 5c 5d 6s 6h 9c"), twos, 0, null, Seat(1)).Count);
		Assert.Equal("7s 7c 7d 7h", Symbols(OfflineBotExecutes.getCards("bot", Cards("7s 7h 7c 7d 9c"), twos, 0, null, Seat(1))));

		// A 2 the bot refuses to spend on a King is not played anyway: it passes about one time in
		// four (refused 2s), not one in sixteen.
		Seat(2).getCardList().RemoveRange(0, 2);
		int passes = 0;
		for (int i = 0; i < 2000; i++)
		{
			play = OfflineBotExecutes.getCards("bot", Cards("4s 9c 2h"), HandEvaluator.getEvalueCard(Cards("Ks")), 0, Seat(2), null);
			Assert.True(play.Count == 0 || Symbols(play) == "2h");
			passes += 1 - play.Count;
		}
		// Only 2h can beat Ks, so each round is either 2h or a pass. The range brackets 500 (a
		// quarter of 2000) and rules out about 125 (a sixteenth).
		Assert.InRange(passes, 300, 700);
	}

	[Fact]
	public void FakeCardsFindGroupsAndStayOffWhileTheMenuSaysSo()
	{
		Load("Room");
		List<OfflineCard> hand = Cards("3s 5h 6s 6c 7d 8s 9c 9d");
		// The size asks for a group: 2 without the flag finds the pair 6s 6c, and 4 with the flag
		// finds the run 5h 6s 7d 8s. There is no triple, so size 3 without the flag gives null.
		Assert.Equal("6s 6c", Symbols(FakeBotExecutes.getCardFake(hand, 2, false)));
		Assert.Equal("5h 6s 7d 8s", Symbols(FakeBotExecutes.getCardFake(hand, 4, true)));
		Assert.Null(FakeBotExecutes.getCardFake(hand, 3, false));
		// Right after the Room loads, the menu's switch for fake cards is off, so randomHighCard
		// hands back nothing.
		Assert.False(MainMenu.isUseFakeCard());
		Assert.Empty(FakeBotExecutes.randomHighCard(hand, false, Seat(1)));
	}

	[Fact]
	public void SuggestionCompletesTheSmallestGroupThatBeatsThePot()
	{
		List<OfflineCard> hand = Cards("3s 6h 6s 7c 7d 8s 8h 9c Jd");
		OfflineCard sevenC = hand[3];
		// Tapping 7c against a pair of 6s suggests 7c 7d. The 3s has no partner, so tapping it
		// suggests nothing.
		Assert.Equal("7c 7d", Symbols(SuggestionCard.getCardList(hand, sevenC, HandEvaluator.getEvalueCard(Cards("6c 6d")))));
		Assert.Empty(SuggestionCard.getCardList(hand, hand[0], HandEvaluator.getEvalueCard(Cards("6c 6d"))));
		// Against the run 4-5-6, tapping 6h gives the run 6s 7c 8s, which starts from the 6s
		// rather than the tapped card.
		Assert.Equal("6s 7c 8s", Symbols(SuggestionCard.getCardList(hand, hand[1], HandEvaluator.getEvalueCard(Cards("4s 5c 6d")))));
		// Against a single 2 the suggestion is the three pairs 6-7-8 around the tapped 7c. Jd is
		// part of no bomb, so tapping it suggests nothing.
		Assert.Equal("6s 6h 7c 7d 8s 8h", Symbols(SuggestionCard.getCardList(hand, sevenC, HandEvaluator.getEvalueCard(Cards("2s")))));
		Assert.Empty(SuggestionCard.getCardList(hand, hand[8], HandEvaluator.getEvalueCard(Cards("2s"))));
		List<OfflineCard> four = Cards("6s 6h 6c 6d Qs");
		// Against three pairs, tapping a 6 suggests the four 6s.
		Assert.Equal(4, SuggestionCard.getCardList(four, four[0], HandEvaluator.getEvalueCard(Cards("9s 9h Ts Th Js Jh"))).Count);
	}

	[Fact]
	public void DeckDealsEachCardOnceAndRefusesPastItsEnd()
	{
		Load("Room");
		OfflineDeck deck = new OfflineDeck(Scenes.table);
		deck.shuffle();
		HashSet<int> seen = new HashSet<int>();
		foreach (OfflineCard card in deck.deal(13))
		{
			seen.Add(card.hashCode());
		}
		// Thirteen cards come from deal(13) and the other 39 one at a time; 52 distinct hash codes
		// prove no card was dealt twice.
		for (int i = 13; i < OfflineDeck.NO_OF_CARDS; i++)
		{
			seen.Add(deck.deal().hashCode());
		}
		Assert.Equal(52, seen.Count);
		Assert.Throws<InvalidOperationException>(() => deck.deal());
		// Once the deck is empty, even deal(0) throws.
		Assert.Throws<InvalidOperationException>(() => deck.deal(0));

		deck.reset();
		OfflineCard aceHearts = deck.deal(OfflineBaseCard.ACE, OfflineBaseCard.HEARTS);
		Assert.Equal("Ah", aceHearts.toCacheString());
		// A card picked by rank and suit is dealt once; asking for it again gives null, not an
		// exception.
		Assert.Null(deck.deal(OfflineBaseCard.ACE, OfflineBaseCard.HEARTS));
		// With Ah gone, 52 cards no longer fit and deal(52) throws.
		Assert.Throws<InvalidOperationException>(() => deck.deal(52));
		// setNextCardIndex refuses 51 but accepts 50, after which deal(2) still gives two cards.
		Assert.Throws<InvalidOperationException>(() => deck.setNextCardIndex(51));
		deck.setNextCardIndex(50);
		Assert.Equal(2, deck.deal(2).Count);
	}

	[Fact]
	public void CardsKnowTheirSymbolsOrderAndScore()
	{
		List<OfflineCard> c = Cards("3h 4s Ks Ad 2c");
		// compareTo gives -1 for 3h below 4s, and 2c ranks above Ad.
		Assert.Equal(-1, c[0].compareTo(c[1]));
		Assert.Equal(1, c[4].compareTo(c[3]));
		Assert.Equal(3, c[0].hashCode());
		// Scores follow the rank except at the ends: the ace scores 15 and the 2 only 2.
		Assert.Equal(new[] { 3, 4, 13, 15, 2 }, c.ConvertAll(x => x.getScore()));
		Assert.Equal("A-d", c[3].toString());
		c[0].convertStringNumber("7-2");
		Assert.Equal("Td", c[0].toCacheString());
		// A string that can't be read, such as "x-1", leaves the card as it was.
		c[0].convertStringNumber("x-1");
		Assert.Equal("Td", c[0].toCacheString());
		Assert.Equal(-1, OfflineBaseCard.GetRankBySymbol("X"));
		// The parser takes comma-separated symbols with spaces, and an empty string gives an empty
		// list.
		List<OfflineSimpleCard> parsed = OfflineSimpleCard.parser("3s, Th");
		Assert.Equal("Th", parsed[1].toCacheString());
		Assert.Empty(OfflineSimpleCard.parser(string.Empty));
	}

	[Fact]
	public void CacheStringsRoundTripAndCountsAddUp()
	{
		EvalueResult pair = HandEvaluator.getEvalueCard(Cards("Ts Th"));
		// A cache string is the type number, a comma, then the cards joined by '-'; reading one
		// back and writing it again gives the same text.
		Assert.Equal("1,Ts-Th", pair.toCacheString());
		EvalueResult read = new EvalueResult("5,3s-3h-4c-4d-5s-5h");
		Assert.Equal(5, read.getHandValueType());
		Assert.Equal("5,3s-3h-4c-4d-5s-5h", read.toCacheString());

		// These counts start empty: hasCache turns true only once a game has been counted, and
		// with no saved pot getEvalueResult is null.
		Assert.False(CacheUtils.hasCache());
		CacheUtils.plusTotalPlayed();
		CacheUtils.plusTotalWon();
		Assert.True(CacheUtils.hasCache());
		Assert.Equal(1, CacheUtils.getPlayed());
		Assert.Equal(1, CacheUtils.getWon());
		Assert.Null(CacheUtils.getEvalueResult());
	}

	[Fact]
	public void TopPlayerRanksTheSeatsByScore()
	{
		Load("Room");
		int[] scores = { 3, 12, -4, 6 };
		for (int i = 0; i < 4; i++)
		{
			Seat(i).score = scores[i];
		}
		// With scores 3, 12, -4 and 6, seat 1 is top and the best bot, and seat 2 is lowest.
		// moreTopBot is the person's score minus the best bot's, 3 - 12 = -9; topMoreChicken is
		// the top score minus the lowest, 12 - (-4) = 16.
		Assert.Same(Seat(1), TopPlayer.topPlayer());
		Assert.Same(Seat(2), TopPlayer.chickenPlayer());
		Assert.Same(Seat(1), TopPlayer.topBotPlayer());
		Assert.Equal(-9, TopPlayer.moreTopBot());
		Assert.Equal(16, TopPlayer.topMoreChicken());
	}

	[Fact]
	public void ReferrerCarriesTheCpAndTheStoredReferrer()
	{
		// With nothing stored the cp is "tlmn". A stored CP_NAME replaces it, and a stored
		// referrer is trimmed and appended after '&'.
		Assert.Equal("referrer=cp=tlmn", SPConstant.getReferrer());
		PlayerPrefs.SetString("referrer", " utm_source=x ");
		PlayerPrefs.SetString("CP_NAME", "abc");
		Assert.Equal("referrer=cp=abc&utm_source=x", SPConstant.getReferrer());
	}

	[Fact]
	public void ViewportFollowsItsCorners()
	{
		Load("MainMenu");
		Screen.width = 1000;
		Screen.height = 800;
		GameObject go = new GameObject("Viewport camera");
		// The object stays inactive until both corners and fullSize are set, so the viewport only
		// runs once it is fully set up.
		go.SetActive(false);
		Camera camera = go.AddComponent<Camera>();
		Camera.main = camera;
		UIViewport viewport = go.AddComponent<UIViewport>();
		viewport.topLeft = new GameObject("top left").transform;
		viewport.topLeft.localPosition = new Vector3(100f, 600f, 0f);
		viewport.bottomRight = new GameObject("bottom right").transform;
		viewport.bottomRight.localPosition = new Vector3(500f, 200f, 0f);
		viewport.fullSize = 2f;
		go.SetActive(true);
		EngineLoop.Step();
		// WorldToScreenPoint returns a point unchanged here, so the corners are screen pixels: x
		// 100/1000 = 0.1, y 200/800 = 0.25, width 400/1000 = 0.4, height 400/800 = 0.5.
		// orthographicSize is fullSize 2 times the height 0.5, which is 1.
		Assert.Equal(new Rect(0.1f, 0.25f, 0.4f, 0.5f), camera.rect);
		Assert.Equal(1f, camera.orthographicSize);
		Assert.True(camera.enabled);

		viewport.topLeft.gameObject.SetActive(false);
		EngineLoop.Step();
		// A corner whose object is inactive turns the camera off.
		Assert.False(camera.enabled);
		// Screen is static and shared, so the defaults of 1280 by 720 are put back for later
		// tests.
		Screen.width = 1280;
		Screen.height = 720;
	}
}
