/*
 * Deals or restores the hands at a card table and picks the player who moves first.
 * initPlayerAndCardCache is the entry point. When SPConstant.RESUME is set it rebuilds the players
 * from CacheUtils. If the cache holds no players, or resume is off, it deals a new game: preset
 * lists come from FakeCards and debugCards, then the deck fills each hand. Both paths fill
 * hasTurnPlayers, totalActives, actor and actorPosition, and lock every hand so that a later call
 * to enableActButton can unlock the actor's cards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SouthernPoker;

public class OfflineBaseTable : MonoBehaviour
{

    protected const int MAX_SCORE = 4;

    /// <summary>
    /// Seat order of the table. The index is used as actorPosition, and for new deals it picks
    /// which preset list a seat gets.
    /// </summary>
    [SerializeField]
    public OfflinePlayer[]
        activePlayer;

    /// <summary>
    /// Player whose turn it is. Dealing sets it to the seat that receives firstWin, or to seat 0 as
    /// a fallback. Resume matches it by nickname.
    /// </summary>
    protected OfflinePlayer actor;
    protected int actorPosition;

    public SouthernPoker.OfflineBaseCard CardPref;

    [SerializeField]
    protected DebugCards debugCards;

    protected SouthernPoker.OfflineDeck deck;

    protected List<SouthernPoker.OfflineCard> cardToPlayList = new List<SouthernPoker.OfflineCard>();
    protected EvalueResult evalueResult;
    [SerializeField]
    protected UIButton finishButton;
    protected OfflinePlayer hasFocusPlayer;
    protected bool isNextTurn;
    /// <summary>
    /// Players holding at least one card after dealing or restoring. getNumHasTurn counts those
    /// among them that have not passed.
    /// </summary>
    protected List<OfflinePlayer> hasTurnPlayers = new List<OfflinePlayer>();
    public static bool is3Straight = false;
    public static bool is4Kind = false;
    public static bool isDeuce = false;
    /// <summary>
    /// Seat 0 to 3 that receives the FakeCards list in a new deal. With the starting value 4 the
    /// deal takes the default case, where no seat gets that list. Only updateFakeId changes it, so
    /// a value it sets carries over to later deals on this instance.
    /// </summary>
    private int idFake = 4;
    /// <summary>
    /// On resume, collects the seats missing from the cached player list.
    /// </summary>
    protected List<OfflinePlayer> listWinner = new List<OfflinePlayer>();
    /// <summary>
    /// Static and shared by all tables. Being non-empty is what makes a new deal call updateFakeId.
    /// </summary>
    public static List<OfflinePlayer> listPlayer = new List<OfflinePlayer>();
    [SerializeField]
    protected UIButton passButton;
    [SerializeField]
    protected UIButton playButton;
    [SerializeField]
    protected UIButton resumeButton;
    [SerializeField]
    private bool playerIsTheFirst;
    public GameObject potObject;
    [SerializeField]
    protected UIGrid potTempUIGrid;
    protected UIGrid potUIGrid;
    [SerializeField]
    protected GameObject scoreBoard;
    protected int totalActives;
    [SerializeField]
    protected UISprite logo;
    /// <summary>
    /// Adds one card. If this seat is firstWin, matched by GameObject name, it also becomes the
    /// actor. The call repeats for each card, but it writes the same values each time.
    /// </summary>
    private void addCardCheckFirst(OfflineCard card, OfflinePlayer player, OfflinePlayer firstWin, int j)
    {
        player.AddCard(card);
        if (firstWin != null && firstWin.name.Equals(player.name))
        {
            this.actor = player;
            this.actorPosition = j;
        }
    }

    /// <summary>
    /// Needs a non-null actor. The actor's cards are locked whenever playing is disabled.
    /// </summary>
    protected void enableActButton(bool enablePlay, bool enablePass)
    {
        this.actor.lockCards(!enablePlay);
        this.playButton.gameObject.SetActive(enablePlay);
        this.passButton.gameObject.SetActive(enablePass);
    }

    /// <summary>
    /// Example: three players hold cards and one has passed, so this returns 2.
    /// </summary>
    public int getNumHasTurn()
    {
        int n = 0;
        for (int i = 0; i < this.hasTurnPlayers.Count; i++)
        {
            if (!this.hasTurnPlayers[i].IsPassTurn)
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// Returns true only when the state came from the cache. A new deal returns false, including
    /// the fallback taken when the cache is empty.
    /// </summary>
    protected bool initPlayerAndCardCache(OfflinePlayer firstWin)
    {
        if (SPConstant.RESUME)
        {
            return this.initPlayerAndCardFromCache(firstWin);
        }
        this.initPlayerAndCardNewGame(firstWin);
        return false;
    }

    private bool initPlayerAndCardFromCache(OfflinePlayer firstWin)
    {
        List<OfflinePlayer> players = CacheUtils.getPlayer(this.activePlayer, this.deck);
        string actorName = CacheUtils.getActorName();
        string focusPlayerName = CacheUtils.getHasFocusPlayerName();
        // actorPosition and evalueResult are read before the empty check, so they keep their
        // cached values even when the method falls back to a new deal.
        this.actorPosition = CacheUtils.getActorPosition();
        this.evalueResult = CacheUtils.getEvalueResult();
        if (players.Count <= 0)
        {
            this.initPlayerAndCardNewGame(firstWin);
            return false;
        }
        for (int j = 0; j < players.Count; j++)
        {
            OfflinePlayer player = players[j];
            player.enablePassIcon(false);
            // A player with no cards is left out of the turn list. If that player is the human,
            // the finish button is shown instead.
            if (player.getCardList().Count > 0)
            {
                this.hasTurnPlayers.Add(player);
            }
            else if (!player.isBot)
            {
                this.finishButton.gameObject.SetActive(true);
            }
            // The actor and the focus player are matched by nickname. When no name matches, the
            // field keeps its previous value.
            if (player.getNickName().Equals(actorName))
            {
                this.actor = player;
            }
            if (player.getNickName().Equals(focusPlayerName))
            {
                this.hasFocusPlayer = player;
            }
            player.lockCards(true);
        }
        // Counts every restored player, including those with empty hands. The new-deal path counts
        // only hasTurnPlayers.
        this.totalActives = players.Count;
        if (totalActives < activePlayer.Length)
        {
            foreach (var item in activePlayer)
            {
                if (!players.Contains(item))
                {
                    listWinner.Add(item);
                }
            }
            if (listWinner.Count > 0)
            {
                Debug.Log("----------------------da co : " + listWinner.Count + " thang--------------");
            }
        }
        return true;
    }

    private void initPlayerAndCardNewGame(OfflinePlayer firstWin)
    {
        // Integer division. For example, if NO_OF_CARDS is 52, four seats get 13 each; with three
        // seats each gets 17 and the leftover card stays in the deck.
        int cardsPerHand = OfflineDeck.NO_OF_CARDS / this.activePlayer.Length;
        // With all four preset lists empty, the fixed-card mode is switched off so that hands are
        // drawn from the deck.
        if (SPConstant.cardList1.Count == 0 && SPConstant.cardList2.Count == 0 && SPConstant.cardList3.Count == 0 && SPConstant.cardList4.Count == 0)
        {
            SPConstant.useFixCards = false;
        }

        if (listPlayer.Count > 0)
        {
            this.updateFakeId();
        }

        List<SouthernPoker.OfflineCard> card1;
        List<SouthernPoker.OfflineCard> card2;
        List<SouthernPoker.OfflineCard> card3;
        List<SouthernPoker.OfflineCard> card4;
        // Seat idFake takes the FakeCards list first, and the other seats take their debugCards
        // lists. Each SPConstant list is cleared right after use, so presets apply to one deal
        // only. Each case draws from the deck in its own order.
        switch (idFake)
        {
            case 0:
                card1 = FakeCards.getListCards(deck, string.Empty);
                SPConstant.cardList1.Clear();
                card3 = debugCards.dealList3(this.deck);
                SPConstant.cardList3.Clear();
                card2 = debugCards.dealList2(this.deck);
                SPConstant.cardList2.Clear();
                card4 = debugCards.dealList4(this.deck);
                SPConstant.cardList4.Clear();
                break;
            case 1:
                card2 = FakeCards.getListCards(deck, string.Empty);
                SPConstant.cardList2.Clear();
                card3 = debugCards.dealList3(this.deck);
                SPConstant.cardList3.Clear();
                card4 = debugCards.dealList4(this.deck);
                SPConstant.cardList4.Clear();
                card1 = debugCards.dealList1(this.deck);
                SPConstant.cardList1.Clear();
                break;
            case 2:
                card3 = FakeCards.getListCards(deck, string.Empty);
                SPConstant.cardList3.Clear();
                card2 = debugCards.dealList2(this.deck);
                SPConstant.cardList2.Clear();
                card4 = debugCards.dealList4(this.deck);
                SPConstant.cardList4.Clear();
                card1 = debugCards.dealList1(this.deck);
                SPConstant.cardList1.Clear();
                break;
            case 3:
                card4 = FakeCards.getListCards(deck, string.Empty);
                SPConstant.cardList4.Clear();
                card3 = debugCards.dealList3(this.deck);
                SPConstant.cardList3.Clear();
                card2 = debugCards.dealList2(this.deck);
                SPConstant.cardList2.Clear();
                card1 = debugCards.dealList1(this.deck);
                SPConstant.cardList1.Clear();
                break;
            default:
                card3 = debugCards.dealList3(this.deck);
                SPConstant.cardList3.Clear();
                card2 = debugCards.dealList2(this.deck);
                SPConstant.cardList2.Clear();
                card4 = debugCards.dealList4(this.deck);
                SPConstant.cardList4.Clear();
                card1 = debugCards.dealList1(this.deck);
                SPConstant.cardList1.Clear();
                break;
        }

        for (int j = 0; j < this.activePlayer.Length; j++)
        {
            OfflinePlayer player = this.activePlayer[j];
            player.enablePassIcon(false);
            // Reduces the remaining draw by the number of preset cards, so each hand still totals
            // cardsPerHand.
            int size = cardsPerHand;
            // Only seats 0 to 3 receive preset lists. Any further seat gets a full hand.
            switch (j)
            {
                case 0:
                    size = cardsPerHand - card1.Count;
                    foreach (var item in card1)
                    {
                        addCardCheckFirst(item, player, firstWin, j);
                    }
                    break;
                case 1:
                    size = cardsPerHand - card2.Count;
                    foreach (var item in card2)
                    {
                        addCardCheckFirst(item, player, firstWin, j);
                    }
                    break;
                case 2:
                    size = cardsPerHand - card3.Count;
                    foreach (var item in card3)
                    {
                        addCardCheckFirst(item, player, firstWin, j);
                    }
                    break;
                case 3:
                    size = cardsPerHand - card4.Count;
                    foreach (var item in card4)
                    {
                        addCardCheckFirst(item, player, firstWin, j);
                    }
                    break;
            }
            Debug.Log("Deal for " + player.name + ": " + size);
            // In fixed-card mode a hand holds only its preset list. Nothing is drawn from the
            // deck.
            if (!SPConstant.useFixCards)
            {
                for (int i = 0; i < size; i++)
                {
                    OfflineCard card = this.deck.deal();
                    // A null draw is logged and skipped without a retry, so that hand ends up one
                    // card short.
                    if (card == null)
                    {
                        Debug.LogError("card null: " + i + " " + j);
                        continue;
                    }

                    addCardCheckFirst(card, player, firstWin, j);
                }
            }
            if (player.getCardList().Count > 0)
            {
                this.hasTurnPlayers.Add(player);
            }
            else if (!player.isBot)
            {
                this.finishButton.gameObject.SetActive(true);
            }
            player.lockCards(true);
        }
        // Seat 0 starts when firstWin went to no seat, or when playerIsTheFirst forces it.
        if (this.actor == null || playerIsTheFirst)
        {
            this.actor = this.activePlayer[0];
            this.actorPosition = 0;
        }
        this.totalActives = hasTurnPlayers.Count;
    }

    /// <summary>
    /// Checks run in order, and a later match overrides an earlier one. For example, if moreTopBot
    /// returns 7, the top bot's id is taken. The third check applies only while idFake is still 4
    /// from its start value.
    /// </summary>
    void updateFakeId()
    {
        if(TopPlayer.moreTopBot() > 5)
        {
            this.idFake = TopPlayer.topBotPlayer().id;
        }
        if (TopPlayer.moreTopBot() < - 5)
        {
            this.idFake = TopPlayer.chickenPlayer().id;
        }
        if(idFake == 4 && TopPlayer.topMoreChicken()>10)
        {
            this.idFake = TopPlayer.chickenPlayer().id;
        }
    }
}
