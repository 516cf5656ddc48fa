/*
 * Runs one seat of an offline card table. The seat's hand is kept in cardList and shown as
 * children of the UIGrid that Awake finds. That grid is laid out either by custom card order or by
 * position. Wins, bonuses and faults change score at once, then take turns showing a coloured
 * amount on winLabel, guarded by the shared isLockWinLabel flag, and save the score through
 * CacheUtils. Bots get face-down cards with no button input, while the human seat gets face-up,
 * clickable cards drawn above the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;

public class OfflinePlayer : MonoBehaviour
{
	public int aggression;

	[SerializeField]
	private UISprite faultCardSprite;

	[SerializeField]
	private UISprite fireIcon;

	private UIGrid grid;

	public int id;

	[SerializeField]
	private bool iscurve;

	/// <summary>
	/// Set while win, bonusScore or fault is showing winLabel; the others poll every half second
	/// until it clears, so their amounts appear one after another instead of overwriting each
	/// other.
	/// </summary>
	private bool isLockWinLabel;

	private bool isPassTurn;

	[SerializeField]
	private UILabel labelNickName;

    /// <summary>
    /// The hand as game data; grid children are kept in step by DealCard and removeCard(card,
    /// clip), not by AddCard.
    /// </summary>
    private List<OfflineCard> cardList = new List<OfflineCard>();

	private string nickname;

	[SerializeField]
	private UISprite passIcon;

	public int score;

	[SerializeField]
	private OfflineTable table;

	[SerializeField]
	private UILabel winLabel;

	[SerializeField]
	private bool customSort = true;

	public bool isBot = true;

	/// <summary>
	/// The seat is taken; a scene can leave a seat empty.
	/// </summary>
	public bool isExist = true;

	public bool autoPass;

	public bool showScore;

	public bool showRank;

	[SerializeField]
	private UISprite startIcon;

	[SerializeField]
	private bool showCard = true;

	public bool IsPassTurn
	{
		get
		{
			return this.isPassTurn;
		}
		// Clearing the flag also hides the pass icon; setting it to true does not show the icon.
		set
		{
			if (!value)
			{
				this.enablePassIcon(false);
			}
			this.isPassTurn = value;
		}
	}

	/// <summary>
	/// Marks the card as owned by this seat and records it in the hand, but does not parent it to
	/// the grid. A null card is logged and ignored.
	/// </summary>
	public void AddCard(OfflineCard cardObj)
	{
		if (cardObj == null)
		{
			UnityEngine.Debug.LogError("cardObj is null");
			return;
		}
		cardObj.colorTint(Color.white);
		cardObj.gameObject.SetActive(true);
		cardObj.setCurrent(this);
        cardList.Add(cardObj);
	}

	public bool autoStart()
	{
		return this.isActive();
	}

	public bool isActive()
	{
		return this.isExist && base.gameObject.activeInHierarchy;
	}

	public void afterSwitch()
	{
		this.grid.repositionNow = true;
		this.grid.Reposition();
	}

	private void Awake()
	{
		// The grid must be the first child of this object.
		this.grid = base.transform.GetChild(0).GetComponent<UIGrid>();
		if (!this.isBot)
		{
			float aspect = (float)Screen.width / Screen.height;
			// 4:3 is about 1.3333, so 4:3 and narrower screens get the 3x4 scale; only the human
			// seat is rescaled.
			if (aspect < 1.3335f)
			{
				this.grid.transform.localScale = SPConstant.PLAYER_GRID_SCALE_3x4;
			}
			else
			{
				this.grid.transform.localScale = SPConstant.PLAYER_GRID_SCALE;
			}
		}
		if (this.customSort)
		{
			this.grid.onCustomSort = this.Compare;
		}
		this.grid.onReposition = this.OnReposition;
		this.winLabel.enabled = false;
	}

	public IEnumerator bonusScore(int plus)
	{
		// Score changes before the wait, so it is current while the label is queued; the score
		// saved after the wait also holds any changes made meanwhile.
		this.score += plus;
		UnityEngine.Debug.Log("-----------bonusScore: " + plus);
		while (this.isLockWinLabel)
		{
			yield return new WaitForSeconds(0.5f);
		}
		this.isLockWinLabel = true;
		this.winLabel.enabled = true;
		this.winLabel.color = Color.red;
		this.winLabel.text = "+" + plus;
		CacheUtils.saveScore(new OfflinePlayer[]{ this });
		yield return new WaitForSeconds(MainMenu.timeBonus());
		this.winLabel.enabled = false;
		this.isLockWinLabel = false;
	}

	public int Compare(Transform a, Transform b)
	{
		// Adapts CardCompare to the grid's Transform sorter; each grid child must carry an
		// OfflineCard.
		CardCompare compare = new CardCompare();
		OfflineCard left = a.GetComponent<OfflineCard>();
		OfflineCard right = b.GetComponent<OfflineCard>();
		return compare.Compare(left, right);
	}

	public void DealCard(OfflineCard cardObj)
	{
		cardObj.enableButton(false);
		this.grid.AddChild(cardObj.transform);
		// Face up only for the human seat; card buttons are switched off here.
		cardObj.showCard(!this.isBot);
		if (this.customSort)
		{
			this.grid.Reposition();
		}
	}

	public void enableFireIcon(bool enable)
	{
		if (this.fireIcon != null)
		{
			this.fireIcon.gameObject.SetActive(enable);
		}
	}

	public void enableStartIcon(bool enable)
	{
		if (this.startIcon != null)
		{
			this.startIcon.gameObject.SetActive(enable);
		}
	}

	public void enablePassIcon(bool enable)
	{
		if (this.passIcon != null)
		{
			this.passIcon.gameObject.SetActive(enable);
		}
	}

	public void enterTable(OfflinePlayer player)
	{
		this.labelNickName.text = player.getNickName();
	}

	public void alwaysOpenPlayerInfo()
	{
		this.labelNickName.text = this.getNickName() + ": " + this.score;
	}

	public void endDealCard()
	{
		base.StartCoroutine(this.endDealCardSmooth());
	}

	/// <summary>
	/// After a short delay, alternates Custom sorting with Horizontal sorting, which in NGUI orders
	/// children by their current x position. The last pass therefore keeps the custom order and
	/// leaves the grid in Horizontal mode for later repositions. Without customSort, it only does
	/// two Horizontal passes.
	/// </summary>
	private IEnumerator endDealCardSmooth()
	{
		yield return new WaitForSeconds(0.4f);
		if (this.customSort)
		{
			this.grid.sorting = UIGrid.Sorting.Custom;
			this.grid.Reposition();
			yield return new WaitForSeconds(0.1f);
		}
		this.grid.sorting = UIGrid.Sorting.Horizontal;
		this.grid.Reposition();
		if (this.customSort)
		{
			yield return new WaitForSeconds(0.1f);
			this.grid.sorting = UIGrid.Sorting.Custom;
			this.grid.Reposition();
			yield return new WaitForSeconds(1f);
		}
		this.grid.sorting = UIGrid.Sorting.Horizontal;
		this.grid.Reposition();
	}

	public void FailKillDeuce()
	{
		base.StartCoroutine(this.fault(MainMenu.total_ak_deuce()));
	}

	public void FailKillFourDeuce()
	{
		base.StartCoroutine(this.fault(MainMenu.total_ak_four()));
	}

	public void FailKillPairDeuce()
	{
		base.StartCoroutine(this.fault(MainMenu.total_ak_pair_deuce()));
	}

	public void FailKillStraightPair()
	{
        base.StartCoroutine(this.fault(MainMenu.total_StraightPair()));
	}

	/// <summary>
	/// Same flow as bonusScore, but it subtracts, shows the amount in yellow, and also shows
	/// faultCardSprite for MainMenu.timeFault() seconds.
	/// </summary>
	public IEnumerator fault(int plus)
	{
		this.score -= plus;
		UnityEngine.Debug.Log("-----------fault: " + plus);
		while (this.isLockWinLabel)
		{
			yield return new WaitForSeconds(0.5f);
		}
		this.isLockWinLabel = true;
		this.winLabel.enabled = true;
		this.winLabel.color = Color.yellow;
		this.winLabel.text = "-" + plus;
		CacheUtils.saveScore(new OfflinePlayer[]{ this });
		this.faultCardSprite.gameObject.SetActive(true);
		yield return new WaitForSeconds(MainMenu.timeFault());
		this.faultCardSprite.gameObject.SetActive(false);
		this.winLabel.enabled = false;
		this.isLockWinLabel = false;
	}

	public void faultCard()
	{
		this.faultCardSprite.gameObject.SetActive(true);
	}

    public List<OfflineCard> generateCardList(EvalueResult evalueResult, OfflinePlayer oldPlayer)
    {
        // Passes a new list, so changes the chooser makes to it leave cardList as it is.
        return OfflineBotExecutes.getCards(name, new List<OfflineCard>(cardList), evalueResult, aggression, oldPlayer, this);
    }

    public List<OfflineCard> getCardList()
	{
		return this.cardList;
	}

	/// <summary>
	/// A new list holding the same card objects; adding or removing entries does not touch the
	/// hand.
	/// </summary>
	public List<OfflineCard> getCardListDeep()
	{
		return new List<OfflineCard>(this.cardList);
	}

	public string getNickName()
	{
		// A name is generated once on first read and kept, unless setNickName replaces it.
		if (this.nickname == null)
		{
			this.nickname = NameGenerator.GenRandomName();
		}
		return this.nickname;
	}

	public void goToPotClick()
	{
		this.grid.Reposition();
	}

	public void KillDeuce()
	{
        base.StartCoroutine(this.bonusScore(MainMenu.total_ak_deuce()));
	}

	public void KillFourDeuce()
	{
        base.StartCoroutine(this.bonusScore(MainMenu.total_ak_four()));
	}

	public void KillPairDeuce()
	{
        base.StartCoroutine(this.bonusScore(MainMenu.total_ak_pair_deuce()));
	}

	public void KillStraightPair()
	{
        base.StartCoroutine(this.bonusScore(MainMenu.total_StraightPair()));
	}

	public void lockCards(bool islock)
	{
		// Bot cards are never made clickable, so only the human hand is toggled.
		if (!this.isBot)
		{
            foreach (OfflineCard cardObject in this.cardList)
			{
				cardObject.enableButton(!islock);
			}
		}
	}

	/// <summary>
	/// Runs after each grid layout. It clears the table's chosen cards for the human seat,
	/// deselects every card and sets each card's depth from its grid index, so later cards draw on
	/// top. Human depths start at 101 to stand above bot hands.
	/// </summary>
	private void OnReposition()
	{
		if (!this.isBot)
		{
			this.table.clearCardToPlay();
		}
		List<Transform> childList = this.grid.GetChildList();
		for (int i = 0; i < childList.Count; i++)
		{
			Transform transform = childList[i];
			OfflineCard card = transform.GetComponent<OfflineCard>();
			SpringPosition spring = transform.GetComponent<SpringPosition>();
			if (spring != null)
			{
				spring.enabled = true;
			}
			card.setSelected(false);
			if (!this.isBot)
			{
				card.setDepth(100 + i + 1);
			}
			else
			{
				card.setDepth(i + 1);
			}
			if (this.iscurve)
			{
				// Centres the fan. For 4 cards num is 2.5, giving offsets 1.5, 0.5, -0.5 and -1.5
				// for i from 0 to 3, and a single card gets offset 0. The spread per card is 160
				// divided by the count, capped at 45, so 4 cards are 40 apart and 3 cards are 45
				// apart.
				float num = childList.Count / 2f;
				if (childList.Count % 2 == 0)
				{
					num += 0.5f;
				}
				if (childList.Count == 1)
				{
					num = 1f;
				}
				card.calcCurve(num - i - 1f, Math.Min(160f / childList.Count, 45f), base.transform.eulerAngles.z);
			}
		}
	}

	public void passClick()
	{
		this.grid.Reposition();
	}

    public void removeCard(OfflineSimpleCard[] simps)
    {
        // Does nothing when the hand or simps is empty. Each card matching any entry by rank and
        // suit is dropped from a copy, so the list being iterated never changes; only cardList is
        // updated, not the grid.
        if (this.cardList.Count > 0 && simps != null && simps.Length > 0)
        {
            List<OfflineCard> listCopy = new List<OfflineCard>(this.cardList);
            foreach (OfflineCard card in cardList)
            {
                for (int j = 0; j < simps.Length; j++)
                {
                    OfflineSimpleCard simp = simps[j];
                    if (card.getRank() == simp.getRank() && card.getSuit() == simp.getSuit())
                    {
                        listCopy.Remove(card);
                        break;
                    }
                }
            }
            this.cardList = listCopy;
        }
    }

    public void removeCard(OfflineCard card, AudioClip goToPotClip)
    {
        // Starts the card's move to the pot before dropping it from the hand and the grid.
        card.goToPot(goToPotClip);
        this.cardList.Remove(card);
        this.grid.RemoveChild(card.transform);
    }

    /// <summary>
    /// Re-lays the hand, so the cards' depths follow its order.
    /// </summary>
    public void resetCardDepth()
    {
        this.grid.Reposition();
    }

    public void Reset()
	{
		this.winLabel.enabled = false;
		this.IsPassTurn = false;
		this.enablePassIcon(false);
		this.enableFireIcon(false);
		this.cardList.Clear();
		// With sorting None, repositions during dealing keep the grid's child order until
		// endDealCardSmooth sets a sorting.
		this.grid.sorting = UIGrid.Sorting.None;
	}

	public void setNickName(string name)
	{
		this.nickname = name;
	}

	private void Start()
	{
	}

    /// <summary>
    /// Replaces the hand with the given cards, parenting each to the grid at unit scale and zero
    /// position; the old cards are not destroyed or re-parented here.
    /// </summary>
    public void switchFakeCards(List<OfflineCard> cards)
    {
        foreach (OfflineCard card in this.cardList)
        {
            this.grid.GetChildList().Remove(card.transform);
        }
        this.cardList.Clear();
        foreach (OfflineCard item in cards)
        {
            item.transform.parent = this.grid.transform;
            item.setZ(0f);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            this.cardList.Add(item);
        }
    }

	public int totalFailDeuce()
	{
		return MainMenu.totalFailDeuce();
	}

	/// <summary>
	/// Same flow as bonusScore, but it shows the amount in green for MainMenu.timeWin() seconds.
	/// </summary>
	public IEnumerator win(int plus)
	{
		this.score += plus;
		while (this.isLockWinLabel)
		{
			yield return new WaitForSeconds(0.5f);
		}
		this.isLockWinLabel = true;
		// Only the human seat adds to the stored win count.
		if (!this.isBot)
		{
			CacheUtils.plusTotalWon();
		}
		this.winLabel.enabled = true;
		this.winLabel.color = Color.green;
		this.winLabel.text = "+" + plus;
		CacheUtils.saveScore(new OfflinePlayer[]{ this });
		yield return new WaitForSeconds(MainMenu.timeWin());
		this.winLabel.enabled = false;
		this.isLockWinLabel = false;
	}
}
