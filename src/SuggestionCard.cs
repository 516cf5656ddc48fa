/*
 * Searches a player's cards for a combination that beats a given evaluated hand and includes one
 * chosen card. getCardList sorts the cards with CardCompare, chooses a search from the hand's type
 * and its last simple card, and calls the run, consecutive-pair or same-rank scan, sometimes
 * falling back from one to another. Each scan tries every start point in the sorted list. Each
 * scan returns a new empty list when nothing fits.
 */
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;

public class SuggestionCard
{
	/// <summary>
	/// Looks for a run of consecutive ranks as long as simpleCards that contains cardSelected and
	/// whose top card beats the last card of simpleCards, by rank or by suit at equal rank.
	/// Example: with target 4-5-6 and cards 5,6,7,8, the run starting at 5 is 5,6,7, and its 7
	/// outranks the 6.
	/// </summary>
	protected static List<OfflineCard> findStraight(List<OfflineCard> sortedCards, OfflineCard cardSelected, OfflineSimpleCard[] simpleCards)
	{
		int total = simpleCards.Length;
		// Only the rank of the target's first card is used from its start; any starting card below
		// that rank is skipped.
		int rank = simpleCards[0].getRank();
		int suit = simpleCards[0].getSuit();
		int rank2 = simpleCards[total - 1].getRank();
		int suit2 = simpleCards[total - 1].getSuit();
		int count = sortedCards.Count;
		if (count >= total)
		{
			List<OfflineCard> list = new List<OfflineCard>();
			for (int i = 0; i < count; i++)
			{
				list.Add(sortedCards[i]);
				int currentRank = sortedCards[i].getRank();
				if (currentRank < rank)
				{
					list.Clear();
					continue;
				}
				for (int j = i + 1; j < count; j++)
				{
					if (list.Count > total)
					{
						break;
					}
					OfflineCard offlineCard = sortedCards[j];
					// A deuce never extends a run, and a gap in ranks ends the search from this
					// start point.
					if (offlineCard.getRank() != OfflineBaseCard.DEUCE && offlineCard.getRank() == currentRank + 1)
					{
						list.Add(offlineCard);
						currentRank = offlineCard.getRank();
					}
					else if (offlineCard.getRank() == currentRank)
					{
						// A repeated rank is passed over until the run is full; once it is full,
						// the later copy takes the top slot so that the next check tests it
						// against the target's suit.
						if (list.Count == total)
						{
							list[list.Count - 1] = offlineCard;
						}
					}
					else
					{
						list.Clear();
						break;
					}
					if (list.Count == total && (offlineCard.getRank() > rank2 || (offlineCard.getRank() == rank2 && offlineCard.getSuit() > suit2)))
					{
						if (list.Contains(cardSelected))
						{
							return list;
						}
						Debug.Log("ko chua card selected");
						break;
					}
				}
				// Reached when this start gave no winning run holding the selected card; the next
				// card starts a new attempt.
				list.Clear();
			}
		}
		return new List<OfflineCard>();
	}

	/// <summary>
	/// Looks for totalPair pairs of consecutive ranks, with no deuce, that contain cardSelected and
	/// whose last card is above rankTarget, or equal to it with a higher suit; callers pass -1 for
	/// both to accept any end card of rank 0 or more.
	/// </summary>
	public static List<OfflineCard> findStraightTwoPair(List<OfflineCard> sortedCards, OfflineCard cardSelected, int rankTarget, int suitTarget, int totalPair)
	{
		List<OfflineCard> list = new List<OfflineCard>();
		int count = sortedCards.Count;
		// With fewer than six cards the search is skipped, whatever totalPair is.
		if (count < 6)
		{
			return list;
		}
		int totalPair2 = totalPair * 2;
		OfflineCard item = sortedCards[0];
		int currentRank = item.getRank();
		list.Add(item);
		for (int i = 1; i < count; i++)
		{
			item = sortedCards[i];
			if (item.getRank() == currentRank && item.getRank() != OfflineBaseCard.DEUCE)
			{
				list.Add(item);
			}
			else
			{
				list.Clear();
				list.Add(item);
				currentRank = item.getRank();
				continue;
			}
			// Only an exact pair starts a search; a third card of the same rank makes the count 3
			// and drops the start.
			if (list.Count != 2)
			{
				list.Clear();
				continue;
			}
			currentRank++;
			List<OfflineCard> nextPair = new List<OfflineCard>();
			// Cards of other ranks are passed over rather than ending the scan, and each completed
			// pair raises currentRank, so the next pair must be one rank higher.
			for (int j = i + 1; j < count; j++)
			{
				item = sortedCards[j];
				if (item.getRank() == currentRank && item.getRank() != OfflineBaseCard.DEUCE)
				{
					nextPair.Add(item);
					if (nextPair.Count == 2)
					{
						currentRank++;
						list.AddRange(nextPair);
						nextPair.Clear();
					}
					// Once all pairs are gathered, the last card added, the top of the highest
					// pair, decides whether the target is beaten.
					if (list.Count == totalPair2)
					{
						if (item.getRank() > rankTarget || (item.getRank() == rankTarget && item.getSuit() > suitTarget))
						{
							if (list.Contains(cardSelected))
							{
								return list;
							}
						}
						list.Clear();
						break;
					}
				}
			}
			list.Clear();
		}
		return new List<OfflineCard>();
	}

	/// <summary>
	/// Sorts sortedCards in place, so the caller's list order changes, and takes the evaluated
	/// hand's last simple card as the card to beat. Example: a single deuce (HIGH_CARD of rank
	/// DEUCE) is answered by three consecutive pairs, else by four of a kind; a pair of deuces is
	/// answered by a higher pair, else by four consecutive pairs, else by four of a kind.
	/// </summary>
	public static List<OfflineCard> getCardList(List<OfflineCard> sortedCards, OfflineCard cardSelected, EvalueResult evalueResult)
	{
		List<OfflineCard> result = new List<OfflineCard>();
		if (sortedCards.Count < 1)
		{
			return result;
		}
		sortedCards.Sort(new CardCompare());
		int handValueType = evalueResult.getHandValueType();
		// getSimpleCards must return a non-empty array, since its last element is read.
		OfflineSimpleCard offlineSimpleCard = evalueResult.getSimpleCards()[evalueResult.getSimpleCards().Length - 1];
		int rank = offlineSimpleCard.getRank();
		int suit = offlineSimpleCard.getSuit();
		if (handValueType == HandValueType.HIGH_CARD && rank == OfflineBaseCard.DEUCE)
		{
			result = findStraightTwoPair(sortedCards, cardSelected, -1, -1, 3);
			if (result.Count == 0)
			{
				result = getOnOfKind(sortedCards, cardSelected, -1, -1, 4);
			}
		}
		else if (handValueType == HandValueType.ONE_PAIR)
		{
			result = getOnOfKind(sortedCards, cardSelected, rank, suit, 2);
			if (result.Count == 0 && rank == OfflineBaseCard.DEUCE)
			{
				result = findStraightTwoPair(sortedCards, cardSelected, -1, -1, 4);
				if (result.Count == 0)
				{
					result = getOnOfKind(sortedCards, cardSelected, -1, -1, 4);
				}
			}
		}
		else if (handValueType == HandValueType.THREE_OF_A_KIND)
		{
			result = getOnOfKind(sortedCards, cardSelected, rank, suit, 3);
		}
		else if (handValueType == HandValueType.FOUR_OF_A_KIND)
		{
			result = getOnOfKind(sortedCards, cardSelected, rank, suit, 4);
			if (result.Count == 0)
			{
				result = findStraightTwoPair(sortedCards, cardSelected, -1, -1, 4);
			}
		}
		else if (handValueType == HandValueType.STRAIGHT)
		{
			result = findStraight(sortedCards, cardSelected, evalueResult.getSimpleCards());
		}
		else if (handValueType == HandValueType.STRAIGHT_TWO_PAIR)
		{
			result = findStraightTwoPair(sortedCards, cardSelected, rank, suit, evalueResult.getSimpleCards().Length / 2);
			// Only a run of three pairs falls back to four of a kind; a longer run returns empty
			// when no higher run is found.
			if (result.Count == 0 && evalueResult.getSimpleCards().Length / 2 == 3)
			{
				result = getOnOfKind(sortedCards, cardSelected, -1, -1, 4);
			}
		}
		// Hand types with no branch above give the empty list.
		return result;
	}

	/// <summary>
	/// Scans runs of equal rank for totalOfKind cards that beat rankTarget and suitTarget and
	/// include cardSelected. When a full run lacks the selected card, the run restarts from its
	/// last card, so overlapping groups are tried: with cards 4a,4b,4c, a size of 2 and 4c
	/// selected, [4a,4b] fails and [4b,4c] is returned.
	/// </summary>
	public static List<OfflineCard> getOnOfKind(List<OfflineCard> sortedCards, OfflineCard cardSelected, int rankTarget, int suitTarget, int totalOfKind)
	{
		List<OfflineCard> list = new List<OfflineCard>();
		int count = sortedCards.Count;
		if (count < totalOfKind)
		{
			return list;
		}
		OfflineCard offlineCard = sortedCards[0];
		int currentRank = offlineCard.getRank();
		list.Add(offlineCard);
		for (int i = 1; i < count; i++)
		{
			offlineCard = sortedCards[i];
			// The target test applies to each card added after a run's first card, and a card that
			// fails it starts a new run.
			if (offlineCard.getRank() == currentRank && (currentRank > rankTarget || (currentRank == rankTarget && offlineCard.getSuit() > suitTarget)))
			{
				list.Add(offlineCard);
				if (list.Count == totalOfKind)
				{
					if (list.Contains(cardSelected))
					{
						return list;
					}
					list.Clear();
					list.Add(offlineCard);
					currentRank = offlineCard.getRank();
				}
			}
			else
			{
				list.Clear();
				list.Add(offlineCard);
				currentRank = offlineCard.getRank();
			}
		}
		return new List<OfflineCard>();
	}

	/// <summary>
	/// Returns the first card of rank THREE and suit SPADES, or null when the list has none.
	/// </summary>
	public static OfflineCard getThreeSpade(List<OfflineCard> list)
	{
		foreach (OfflineCard item in list)
		{
			if (item.getRank() == OfflineBaseCard.THREE && item.getSuit() == OfflineBaseCard.SPADES)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// A null list counts as holding no card.
	/// </summary>
	public static bool hasCard(List<OfflineCard> list, int rank)
	{
		if (list != null)
		{
			foreach (OfflineCard item in list)
			{
				if (item.getRank() == rank)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool hasCard(List<OfflineCard> list, int rank, int suit)
	{
		if (list != null)
		{
			foreach (OfflineCard item in list)
			{
				if (item.getRank() == rank && item.getSuit() == suit)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same rank test as the first hasCard overload but has no null check, so list must
	/// not be null.
	/// </summary>
	public static bool hasCardRank(List<OfflineCard> list, int rank)
	{
		foreach (OfflineCard item in list)
		{
			if (item.getRank() == rank)
			{
				return true;
			}
		}
		return false;
	}
}
