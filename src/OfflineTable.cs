/*
 * Runs an offline card table in Unity: it deals hands, moves the turn among players who still hold
 * cards, lets a human pick cards and play or pass, and has bots play after a delay, then scores
 * the game and starts the next. Control runs from GameStart to rotateActor; a human turn then goes
 * through playButtonClick or passButtonClick, and a bot turn goes through Update, which sees
 * isNextTurn and starts waitAct. Both routes end in endTurn, which either rotates again or calls
 * endGame, whose gameOver coroutine resets the table and calls GameStart again. The methods share
 * the inherited actor, actorPosition, hasTurnPlayers, hasFocusPlayer (the last player who played),
 * evalueResult (the hand to beat, null on a free lead), listWinner and cardToPlayList. The static
 * flags isDeuce, is4Kind and is3Straight describe the current round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;

public class OfflineTable : OfflineBaseTable
{
	/// <summary>
	/// A per-table copy of the constant. Finish lowers it to 0.001 for the rest of this table's
	/// life, and nothing here restores it; the pause after a bot's play in waitAct reads
	/// SPConstant.BotThinkingTime directly instead.
	/// </summary>
	private float BotThinkingTime = SPConstant.BotThinkingTime;
	private System.Random random = new System.Random();

	[SerializeField]
	public static bool AdsPositionHasChanged = false;
	[SerializeField]
	private AudioClip dealStartCardClip;
	/// <summary>
	/// Set when the leaderboard is asked for before sign-in. Update shows the leaderboard once
	/// authentication has finished and succeeded, then clears the flag.
	/// </summary>
	private bool flagShowLeaderBoard = false;
	[SerializeField]
	private AudioClip goToPotClip;
	/// <summary>
	/// Set in Awake, so getInstance returns the table that woke most recently.
	/// </summary>
	private static OfflineTable instance;
	private bool isEndGame;
	[SerializeField]
	private UIButton leaderBoardButton;
	/// <summary>
	/// The best score already sent during this table's life. Because it starts at 0, a score of 0
	/// or less is never posted.
	/// </summary>
	private int mHighestPostedScore = 0;
	private bool notifyUpdatePos = false;
	private int totalLose;
	/// <summary>
	/// Gates Update, and decides whether Finish starts a game or speeds up the bots in a running
	/// one.
	/// </summary>
	private bool isStarted = false;
	private bool okToDeal;
	public OfflineTable()
	{
	}

	/// <summary>
	/// When this is the first pick and there is a hand to beat, SuggestionCard proposes cards from
	/// the actor's hand that go with it. Each proposal is toggled (pushOn if unselected, otherwise
	/// pushOff) and appended. Play is enabled only when HandEvaluator.checkValid accepts the whole
	/// selection against evalueResult.
	/// </summary>
	public void addCardToPlay(OfflineCard card)
	{
		cardToPlayList.Add(card);
		if (cardToPlayList.Count == 1 && evalueResult != null)
		{
            List<OfflineCard> result = SuggestionCard.getCardList(actor.getCardList(), card, evalueResult);
            if (result.Count > 0)
            {
                foreach (OfflineCard suggested in result)
                {
                    // Cards are matched by rank and suit, so the clicked card is never appended a
                    // second time.
                    if ((card.getRank() != suggested.getRank()) || (card.getSuit() != suggested.getSuit()))
                    {
                        if (!suggested.getSelected())
                        {
                            suggested.pushOn();
                        }
                        else
                        {
                            suggested.pushOff();
                        }
                        cardToPlayList.Add(suggested);
                    }
                }
                Debug.Log("found suggestion cards");
            }
            else
            {
                Debug.Log("not found suggestion cards");
            }
			
		}
		if (playButton != null)
		{
			playButton.isEnabled = HandEvaluator.checkValid(cardToPlayList, evalueResult);
		}
	}

	/// <summary>
	/// Wires the pot grids' reposition callbacks before any card reaches them. Only the finish
	/// button starts out visible, since Finish calls StartGame; play and pass stay hidden until
	/// rotateActor enables them.
	/// </summary>
	private void Awake()
	{
		instance = this;
		totalLose = 0;
		deck = new OfflineDeck(this);
		potUIGrid = potObject.GetComponent<UIGrid>();
		potUIGrid.onReposition = OnPotReposition;
		potTempUIGrid.onReposition = OnPotTempReposition;
		finishButton.gameObject.SetActive(true);
        playButton.gameObject.SetActive(false);
        passButton.gameObject.SetActive(false);
		if (SPConstant.RESUME)
		{
			resumeButton.gameObject.SetActive(true);
		}
		else
		{
			resumeButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// On resume, each player's nickname is read under the key name+"nick" and the score under the
	/// player's name, and the current values are kept when a key is missing. Otherwise the stored
	/// scores are deleted. GameStart(true) makes the first deal play the deal sound.
	/// </summary>
	public void StartGame()
	{
		finishButton.gameObject.SetActive(true);
		logo.gameObject.SetActive(false);
		if (SPConstant.RESUME)
		{
			resumeButton.gameObject.SetActive(true);
			foreach (OfflinePlayer player in activePlayer)
			{
				player.setNickName(PlayerPrefs.GetString(player.name + "nick", player.getNickName()));
				player.score = PlayerPrefs.GetInt(player.name, 0);
			}
		}
		else
		{
			Debug.Log("begin delete score");
			CacheUtils.deleteScore(activePlayer);
		}
		StartCoroutine(GameStart(true));
		this.isStarted = true;
	}

	/// <summary>
	/// Saves the game only when at least two players still hold cards and the game hasn't ended, so
	/// a finished game is never cached. Update calls this when Escape is pressed.
	/// </summary>
	public void BackToMenu()
	{
		if (hasTurnPlayers.Count > 1 && !isEndGame)
		{
			CacheUtils.save(activePlayer, hasTurnPlayers, actor, evalueResult, actorPosition, hasFocusPlayer);
		}
		MainMenu.actionUtils("back");
		Application.LoadLevelAsync("MainMenu");
	}

	private void ChangeAppPos()
	{
		OfflineTable.AdsPositionHasChanged = true;
		this.notifyUpdatePos = true;
	}

	/// <summary>
	/// Sets the round flags from a bot's play: a HIGH_CARD whose last card is a deuce sets isDeuce,
	/// a STRAIGHT_TWO_PAIR of exactly six cards sets is3Straight, and FOUR_OF_A_KIND sets is4Kind.
	/// The HIGH_CARD case reads index count-1, so the list must not be empty; waitAct calls this
	/// only after checking that its Count is above 0.
	/// </summary>
	private void checkCard(List<OfflineCard> cardList, EvalueResult e)
	{
		int count = cardList.Count;
		if (e.getHandValueType() == HandValueType.HIGH_CARD)
		{
			OfflineCard card = cardList[count - 1];
			if (card.getRank() == OfflineBaseCard.DEUCE)
			{
				OfflineBaseTable.isDeuce = true;
			}
		}
		if ((e.getHandValueType() == HandValueType.STRAIGHT_TWO_PAIR) && (count == 6))
		{
			OfflineBaseTable.is3Straight = true;
		}
		if (e.getHandValueType() == HandValueType.FOUR_OF_A_KIND)
		{
			OfflineBaseTable.is4Kind = true;
		}
	}

	public void clearCardToPlay()
	{
		cardToPlayList.Clear();
		if (playButton != null)
		{
			playButton.isEnabled = false;
		}
	}

	/// <summary>
	/// Lets CardCompare order Transforms; both must carry an OfflineCard.
	/// </summary>
	public int Compare(Transform a, Transform b)
	{
		CardCompare compare = new CardCompare();
		OfflineCard card = a.GetComponent<OfflineCard>();
		OfflineCard card2 = b.GetComponent<OfflineCard>();
		return compare.Compare(card, card2);
	}

	/// <summary>
	/// Shows the scoreboard, saves scores, drops the cached game through CacheUtils.Delete and
	/// starts gameOver, which leads into the next game. The most-played counter is kept in
	/// PlayerPrefs either way, but it is posted only when signed in.
	/// </summary>
	private void endGame()
	{
		print("-------Game over------------");
		scoreBoard.SetActive(true);
		CacheUtils.saveScore(activePlayer);
		CacheUtils.Delete();
		MainMenu.actionUtils("over");
		StartCoroutine(gameOver());
		// totalLose resets when a human finishes first, and otherwise grows by one per entry in
		// listWinner, so it counts placings rather than games.
		for (int i = 0; i < listWinner.Count; i++)
		{
			OfflinePlayer player = listWinner[i];
			// Example: if bots finish first and second, listWinner[0] is a bot, so totalLose rises
			// by 2. If a human finishes first, index 0 resets it to 0, and later entries add
			// nothing because listWinner[0] is not a bot.
			if ((i == 0) && !player.isBot)
			{
				this.totalLose = 0;
			}
			else if (listWinner[0].isBot)
			{
				this.totalLose++;
			}
			print(player.name + " |stt: " + (i + 1));
		}
		if(GameManager.Instance.Authenticated){
			// The counter is stored as an int; it is widened to long only for PutScore and cast
			// back for storage.
			long c = PlayerPrefs.GetInt(SPConstant.KEY_MOST_PLAY)+1;
			PlayerPrefs.SetInt(SPConstant.KEY_MOST_PLAY, (int)c);
			GameManager.Instance.PutScore(c, SPConstant.LEADER_BOARD_MOST_PLAY);

		}else{
			int c = PlayerPrefs.GetInt(SPConstant.KEY_MOST_PLAY)+1;
			PlayerPrefs.SetInt(SPConstant.KEY_MOST_PLAY, c);
		}
		PostToLeaderboard();
		MainMenu.showHZInterstitial();
	}

	/// <summary>
	/// Before the first game this starts play. During a game it makes bots act almost at once, and
	/// endTurn shows the button again when a human finishes.
	/// </summary>
	public void Finish()
	{

		if (isStarted) {
			BotThinkingTime = 0.001f;
			finishButton.gameObject.SetActive (false);
		} else {
			StartGame ();
		}


	}

	public void foundFourTest(int i)
	{
		// Reads seat 3, so at least four seats must exist.
		Debug.Log(OfflineBotUtils.getOnOfKind(activePlayer[3].getCardList(),-1,-1,i,1000,false));
	}

	private IEnumerator gameOver()
	{
		// This runs only when someone has finished and exactly one player still holds cards. That
		// player's leftover penalty is taken as a fault and paid to the last finisher, and the
		// game-over wait happens only if the player had cards.
		if ((this.listWinner.Count > 0) && (this.hasTurnPlayers.Count == 1))
		{
			OfflinePlayer endUser = this.hasTurnPlayers[0];
			OfflinePlayer lastFinisher = this.listWinner[this.listWinner.Count - 1];
            if (endUser.getCardList().Count > 0)
            {
                int totalPenalty = OfflineBotUtils.checkLeftoverPenalty(endUser.getCardList());
                if (totalPenalty > 0)
                {
                    StartCoroutine(endUser.fault(totalPenalty));
                    StartCoroutine(lastFinisher.bonusScore(totalPenalty));
                }
                yield return new WaitForSeconds(MainMenu.timeGameOver());
            }
		}
		this.Reset();
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(GameStart(false));
	}

	/// <summary>
	/// Clears the winners and resets each seat that isn't auto-start or isn't active, then shuffles
	/// the deck. When initPlayerAndCardCache returns true the pot is rebuilt with showPotFromCache;
	/// otherwise a new game is counted. With two or more players holding cards, each hand is
	/// revealed one card at a time and sorted before play begins; with fewer, the game ends at
	/// once.
	/// </summary>
	public IEnumerator GameStart(bool loadedServer)
	{
		var startCardDelay = 0.1f;
		var eachCardDelay = 0.05f;
		// The previous game's first finisher leads the next one.
		OfflinePlayer firstWin = listWinner.Count > 0 ? listWinner[0] : null;
		listWinner.Clear();
		actor = null;
		this.isStarted = true;

		for (int i = 0; i < activePlayer.Length; i++)
		{
			if (!activePlayer[i].autoStart() || !activePlayer[i].isActive())
			{
				activePlayer[i].Reset();
			}

			activePlayer[i].showScore =false;
			activePlayer[i].showRank = false;
			activePlayer[i].enableFireIcon(false);
			activePlayer[i].enableStartIcon(false);
		}
		deck.shuffle();
		if (initPlayerAndCardCache(firstWin))
		{
			showPotFromCache();
		}
		else
		{
			CacheUtils.plusTotalPlayed();
		}
		if (hasTurnPlayers.Count > 1)
		{
			List<OfflineCard> startCardList;
			List<OfflineCard>.Enumerator enumerator;
			OfflineCard card;
			yield return new WaitForSeconds(startCardDelay);
			this.okToDeal = true;
			// Only the game started through StartGame plays the deal sound; restarts from gameOver
			// pass false.
			if (loadedServer)
			{
				Sound.instance.play(this.dealStartCardClip);
			}

			for (int i = 0; i < activePlayer.Length; i++)
			{
				activePlayer[i].enterTable(activePlayer[i]);
				// A seat that had finished before a resume holds no cards.
				if (!hasTurnPlayers.Contains(activePlayer[i]))
				{
					continue;
				}
				activePlayer[i].enablePassIcon(activePlayer[i].IsPassTurn);
				startCardList = activePlayer[i].getCardList();
				enumerator = startCardList.GetEnumerator();
				while (enumerator.MoveNext())
				{
					card = enumerator.Current;
					card.pushStart();
					card.enableButton(true);
					card.displayCover(false);
					yield return new WaitForSeconds(eachCardDelay);
				}
				// Sorting comes after the reveal, and ids and depths (1, 2, …) follow the sorted
				// order so the hand is layered by rank.
				startCardList.Sort(new CardCompare());
				CardCompare.addIdPosition(startCardList);
				ResetCardDepth(startCardList, this.activePlayer[i].name);
				activePlayer[i].resetCardDepth();
				if (!loadedServer && (i == (activePlayer.Length - 1)))
				{
					this.okToDeal = true;
				}
				if (activePlayer[i] == actor)
				{
					activePlayer[i].enableFireIcon(true);
				}
				if (activePlayer[i] == hasTurnPlayers[0])
				{
					activePlayer[i].enableStartIcon(true);
				}
			}
			yield return new WaitForSeconds(0.2f);
			// The deal chose the first actor; rotateActor moves on one position, so it starts one
			// before that actor.
			actorPosition = hasTurnPlayers.IndexOf(actor) - 1;
			// Example: with the actor at index 0, actorPosition becomes -1, and rotateActor's (-1
			// + 1) % count brings it back to 0.
			this.rotateActor();
		}
		else
		{
			endGame();
			if (hasTurnPlayers.Count > 1)
			{
				int j = 0;
				while (j < hasTurnPlayers.Count)
				{
					hasTurnPlayers[j].alwaysOpenPlayerInfo();
					j++;
				}
			}
			hasTurnPlayers.Clear();
			if (!activePlayer[0].isExist)
			{
				yield return new WaitForSeconds(MainMenu.timeGameOver());
				MainMenu.showHZInterstitial();
			}else
			{
				yield return new WaitForSeconds(MainMenu.timeGameOver());
			}
		
		}

	}

	public OfflinePlayer getActor()
	{
		return actor;
	}

	public List<OfflinePlayer> getHasTurnPlayers()
	{
		return hasTurnPlayers;
	}

	public static OfflineTable getInstance()
	{
		return instance;
	}

	/// <summary>
	/// True only while nobody has finished this game and totalLose has reached
	/// MainMenu.totalLoseToFake(). For example, with a threshold of 3, totalLose of 3 and no
	/// winners yet, it returns true.
	/// </summary>
	public bool isValidFake()
	{
		return ((this.listWinner.Count < 1) && (this.totalLose >= MainMenu.totalLoseToFake()));
	}

	public void OnLeaderBoardClick()
	{
		// When not signed in, this starts authentication and leaves the showing of the leaderboard
		// to Update.
		if (GameManager.Instance.Authenticated)
		{
			GameManager.Instance.ShowLeaderboardUI();
		}
		else
		{
			GameManager.Instance.Authenticate();
			flagShowLeaderBoard = true;
		}
	}

	/// <summary>
	/// Resets each card's scale and gives child i the depth padDepth+1+i, so later children draw
	/// above earlier ones. The pot gets 1, 2, 3…, and the temp grid (pad 100) gets 101, 102… and
	/// also reactivates its cards.
	/// </summary>
	private void OnReposition(UIGrid potUIGrid, int padDepth)
	{
		List<Transform> childList = potUIGrid.GetChildList();
		for (int i = 0; i < childList.Count; i++)
		{
			OfflineCard card = childList[i].GetComponent<OfflineCard>();
			if (padDepth == 100)
			{
				card.gameObject.SetActive(true);
			}
			card.transform.localScale = Vector3.one;
			card.setDepth(padDepth + 1 + i);
		}
	}

	private void OnPotReposition()
	{
		OnReposition(potUIGrid, 0);
	}

	private void OnPotTempReposition()
	{
		OnReposition(potTempUIGrid, 100);
	}

	public void passButtonClick()
	{
		enableActButton(false, false);
		clearCardToPlay();
		endTurn(true);
	}

	public void playButtonClick()
	{
		if (cardToPlayList.Count > 0)
		{
			// playerKillOrFault must see the old evalueResult and hasFocusPlayer before they are
			// replaced, so the scoring runs first.
			EvalueResult currentCardlistEvalueResult = HandEvaluator.getEvalueCard(cardToPlayList);
			HandEvaluator.playerKillOrFault(evalueResult, currentCardlistEvalueResult, actor, hasFocusPlayer);
			evalueResult = currentCardlistEvalueResult;
			playToPot(cardToPlayList);
		}
		// Once the rotation comes back to this player with everyone else passing, rotateActor
		// opens a fresh round.
		hasFocusPlayer = actor;
		enableActButton(false, false);
		endTurn(false);
	}

	/// <summary>
	/// The played cards leave the actor's hand for the pot, face up.
	/// </summary>
	private void playToPot(List<OfflineCard> cards)
	{
		foreach (OfflineCard card in cards)
		{
			actor.removeCard(card, goToPotClip);
			card.showCard(true);
		}
		// Repositioning the pot grid runs OnPotReposition, which lays out and re-layers the cards
		// that just arrived.
		potUIGrid.Reposition();
	}

	/// <summary>
	/// Ends the actor's turn: a pass is marked, a player left without cards is placed (the first
	/// one wins), then the turn moves on, or the game ends when one player still holds cards.
	/// </summary>
	private void endTurn(bool pass)
	{
		if (pass)
		{
			actor.IsPassTurn = true;
			actor.enablePassIcon(true);
		}
		actor.passClick();
		if (actor.getCardList().Count == 0)
		{
			listWinner.Add(actor);
			// Example: with [A, B, C] and B finishing at position 1, the list becomes [A, C] and
			// the position drops to 0, so rotateActor's +1 lands on C.
			hasTurnPlayers.Remove(actor);
			// The rotation goes on from the seat after the one that finished.
			actorPosition--;
			if (listWinner.Count == 1)
			{
				// Only the first finisher scores win(MAX_SCORE).
				StartCoroutine(actor.win(MAX_SCORE));
			}
			if (!actor.isBot)
			{
				// When a human finishes, the finish button comes back so the remaining bot play
				// can be sped up.
				finishButton.gameObject.SetActive(true);
			}
		}
		if (hasTurnPlayers.Count == 1)
		{
			endGame();
		}
		else
		{
			rotateActor();
		}
	}

	/// <summary>
	/// On resume, what must be beaten lies face up in the pot; the other cards out of play are put
	/// away.
	/// </summary>
	private void showPotFromCache()
	{
		OfflineCard[] cards = deck.getCards();
		// Every card from the deck's next-card index onward is hidden; the deal below then brings
		// back the pot cards by rank and suit.
		for (int i = deck.getNextCardIndex(); i < cards.Length; i++)
		{
			cards[i].gameObject.SetActive(false);
		}
		if (evalueResult != null)
		{
			foreach (OfflineSimpleCard simpleCard in evalueResult.getSimpleCards())
			{
				OfflineCard card = deck.deal(simpleCard.getRank(), simpleCard.getSuit());
				card.gameObject.SetActive(true);
				card.showCard(true);
			}
		}
		potUIGrid.Reposition();
	}

	public void PostToLeaderboard()
	{
		// The score reported is seat 0's. It is posted only when signed in and above the best
		// score posted so far; otherwise a warning is logged.
		int highestWinScore = this.activePlayer[0].score;
		if (GameManager.Instance.Authenticated && (highestWinScore > this.mHighestPostedScore))
		{
			GameManager.Instance.PutScore(highestWinScore, SPConstant.LEADER_BOARD_HIGH_SCORE);
			this.mHighestPostedScore = highestWinScore;
		}
		else
			Debug.LogWarning("Not reporting score, auth = " + GameManager.Instance.Authenticated + " " + highestWinScore + " <= " + this.mHighestPostedScore);
	}

	private List<OfflineCard> randomBotCard()
	{
		if (evalueResult != null)
		{
			OfflineSimpleCard[] array = evalueResult.getSimpleCards();
			bool haveTwo = false;
			foreach (OfflineSimpleCard card in array)
			{
				// A deuce on the pot always lets the bot answer; a king or above gives a 50%
				// chance, and otherwise the bot passes.
				if (card.getRank() == OfflineBaseCard.DEUCE)
				{
					return actor.generateCardList(evalueResult, hasFocusPlayer);
				}
				else if (card.getRank() >= OfflineBaseCard.KING && !haveTwo)
				{
					haveTwo = true;
					if (UnityEngine.Random.value < 0.5f)
						return actor.generateCardList(evalueResult, hasFocusPlayer);

				}

			}
			// Example: with a pot of [K, 5], the king sets haveTwo, and if the coin toss fails the
			// five changes nothing, so the empty list makes waitAct pass. With [K, 2], the deuce
			// still answers after the failed toss.
			if (haveTwo)
			{
				Debug.Log("bo bai de thong dong bot voi nhau");
				return new List<OfflineCard>();
			}
		}


		return actor.generateCardList(evalueResult, hasFocusPlayer);
	}

	public void removeCardToPlay(OfflineCard card)
	{
		cardToPlayList.Remove(card);
		if (playButton != null)
		{
			playButton.isEnabled = HandEvaluator.checkValid(cardToPlayList, evalueResult);
		}
	}

	/// <summary>
	/// Clears play state between games. With evalueResult null the next lead is free, and with
	/// isNextTurn false Update won't start a stale bot turn.
	/// </summary>
	public void Reset()
	{
		if (playButton != null)
		{
			playButton.isEnabled = false;
		}
		foreach (OfflinePlayer player in activePlayer)
		{
			player.Reset();
		}
		cardToPlayList.Clear();
		evalueResult = null;
		isNextTurn = false;
		hasTurnPlayers.Clear();
		deck.resetCard();
	}

	protected void rotateActor()
	{
		actor.enableFireIcon(false);
		// Example: with three players and position 2, the next position is (2 + 1) % 3 = 0.
		actorPosition = (actorPosition + 1) % hasTurnPlayers.Count;
		actor = hasTurnPlayers[actorPosition];
		actor.enableFireIcon(true);
		// Back at the last player who played, a fresh round starts: the hand to beat and all
		// passes are cleared, the pot is emptied after a second, and the round flags are reset.
		if (actor == hasFocusPlayer || getNumHasTurn() == 0)
		{
			evalueResult = null;
			for (int i = 0; i < hasTurnPlayers.Count; i++)
			{
				hasTurnPlayers[i].IsPassTurn = false;
			}
			StartCoroutine(waitingForReset());
			OfflineBaseTable.isDeuce = false;
			OfflineBaseTable.is4Kind = false;
			OfflineBaseTable.is3Straight = false;
		}
		// A player who has passed is skipped, unless the pot holds a single deuce, a pair of
		// deuces or a STRAIGHT_TWO_PAIR and findStraightTwoPair finds a cut in their hand sorted
		// by CardCompare.
		if (actor.IsPassTurn)
		{
            bool canCut = false;
            if (evalueResult != null)
            {
                if ((evalueResult.getHandValueType() == HandValueType.HIGH_CARD && evalueResult.getSimpleCards()[0].getRank() == OfflineBaseCard.DEUCE) || (evalueResult.getHandValueType() == HandValueType.ONE_PAIR && evalueResult.getSimpleCards()[0].getRank() == OfflineBaseCard.DEUCE) || (evalueResult.getHandValueType() == HandValueType.STRAIGHT_TWO_PAIR))
                {
                    List<OfflineCard> cards = actor.getCardListDeep();
                    cards.Sort(new CardCompare());
                    if (OfflineBotUtils.findStraightTwoPair(cards, -1, -1, 4, 500).Count > 0)
                    {
                        canCut = true;
                    }
                }
            }
            if (!canCut)
            {
                // Recursion moves on to the next player; the same checks run for that seat.
                rotateActor();
                return;
            }
		}
		if (actor.isBot)
		{
			enableActButton(false, false);
			isNextTurn = true;
		}
		else
		{
			// No pass on a free lead.
			enableActButton(true, evalueResult != null);
			// Play stays off until addCardToPlay has a selection that checkValid accepts.
			playButton.isEnabled = false;
			isNextTurn = false;
		}
		if ((actor == hasFocusPlayer) || (getNumHasTurn() == 0))
		{
			evalueResult = null;
			for (int i = 0; i < hasTurnPlayers.Count; i++)
			{
				hasTurnPlayers[i].IsPassTurn = false;
			}
			StartCoroutine(waitingForReset());
			if (!actor.isBot)
			{
				enableActButton(true, false);
				isNextTurn = false;
			}
			else
			{
				enableActButton(false, false);
				isNextTurn = true;
			}
			OfflineBaseTable.isDeuce = false;
			OfflineBaseTable.is4Kind = false;
			OfflineBaseTable.is3Straight = false;
		}
	}

	/// <summary>
	/// Each card of the sorted hand gets its depth in that order.
	/// </summary>
	private void ResetCardDepth(List<OfflineCard> sortedCards, string playerName)
	{
		for (int i = 0; i < sortedCards.Count; i++)
		{
			sortedCards[i].setDepth(i + 1);
		}
	}

	private void setVolumeIcon()
	{

	}

	private void ShowCustomAds()
	{
		ChangeAppPos();
	}

	private void Start()
	{
		if (SPConstant.isUseCustomAds() && (SPConstant.IMG_POKER != null))
		{
			ShowCustomAds();
		}
		// This Room's own seats.
		OfflineBaseTable.listPlayer.Clear();
		for (int i = 0; i < activePlayer.Length; i++)
		{
			activePlayer[i].id = i;
			OfflineBaseTable.listPlayer.Add(activePlayer[i]);
		}
	}

	public void toggleVolume()
	{
		// Any volume above zero is muted, and a muted volume goes back to full.
		NGUITools.soundVolume = NGUITools.soundVolume > 0f ? 0f : 1f;
	}

	private void Update()
	{
		if (!isStarted) {
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			this.BackToMenu();
		}
		bool authenticating = GameManager.Instance.Authenticating;
		bool authenticated = GameManager.Instance.Authenticated;
		if (!authenticating)
		{
			if (authenticated && flagShowLeaderBoard)
			{
				GameManager.Instance.ShowLeaderboardUI();
				flagShowLeaderBoard = false;
			}
		}
		if (notifyUpdatePos)
		{
			notifyUpdatePos = false;
		}

		// The flag is consumed here, so each bot turn starts only one waitAct.
		if (isNextTurn)
		{
			isNextTurn = false;
			StartCoroutine(waitAct());
		}
	}

	private IEnumerator waitAct()
	{
		yield return new WaitForSeconds(BotThinkingTime);
		// After the delay, the coroutine does nothing when the current actor isn't a bot or is set
		// to autoPass.
		if (!actor.isBot || actor.autoPass)
		{
			yield break;
		}
		List<OfflineCard> cardToPlayList = randomBotCard();
		if (cardToPlayList.Count > 0)
		{
			yield return new WaitForSeconds(0.05f);
			EvalueResult botResult = HandEvaluator.getEvalueCard(cardToPlayList);
			if (botResult != null)
			{
				checkCard(cardToPlayList, botResult);
			}
			// The play is scored against the old hand before evalueResult and hasFocusPlayer take
			// the bot's play; an empty choice is a pass.
			HandEvaluator.playerKillOrFault(evalueResult, botResult, actor, hasFocusPlayer);
			evalueResult = botResult;
			hasFocusPlayer = actor;
			playToPot(cardToPlayList);
			yield return new WaitForSeconds(SPConstant.BotThinkingTime/2);
			endTurn(false);
		}else
			endTurn(true);
	}

	/// <summary>
	/// After a second, every pot card is hidden, and the temp grid's cards are hidden and moved
	/// into the pot grid.
	/// </summary>
	private IEnumerator waitingForReset()
	{
		yield return new WaitForSeconds(1f);
		List<Transform> potList = potUIGrid.GetChildList();
		for (int i = 0; i < potList.Count; i++)
		{
			Transform t = potList[i];
			t.gameObject.SetActive(false);
		}
		List<Transform> potTempList = potTempUIGrid.GetChildList();
		for (int i = 0; i < potTempList.Count; i++)
		{
			Transform t = potTempList[i];
			t.gameObject.SetActive(false);
			potUIGrid.AddChild(t);
		}
	}
}
