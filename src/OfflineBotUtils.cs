/*
 * Helps an offline bot pick cards that beat a target play: single cards, groups of equal rank,
 * runs of consecutive ranks and runs of consecutive pairs. The search methods walk the hand in
 * list order and compare neighbours, so they need cards sorted with equal ranks together and ranks
 * rising, as checkLeftoverPenalty does with CardCompare. Each search gathers every candidate into
 * a list of lists and passes it to getResultFromAll, which returns the first candidate or, at high
 * aggression, a random one. getRandom turns a card count into a chance of aggressive play, and
 * checkPlayerNext reads the shared OfflineBaseTable.listPlayer seating to see whether the next
 * player with cards is close to going out.
 */
using System;
using System.Collections.Generic;
using SouthernPoker;
using Random = UnityEngine.Random;

public class OfflineBotUtils {

	/// <summary>
	/// Scores a losing hand: 1 per black deuce, 2 per red deuce, plus 3 if it holds any non-deuce
	/// four of a kind. Example: 2♠, 2♥ and four 7s gives 1 + 2 + 3 = 6.
	/// </summary>
	public static int checkLeftoverPenalty (List<OfflineCard> sortedCardsLoser) {
		// Sorts the caller's list in place so equal ranks sit together for the four-of-a-kind
		// count.
		sortedCardsLoser.Sort(new CardCompare());
		
		int s = 0;
		foreach (OfflineCard item in sortedCardsLoser) {
			if (item.getRank() == OfflineBaseCard.DEUCE) {
				if (isBlack(item)) {
					s++;
				} else {
					s += 2;
				}
			}
		}
		// A rankTarget of -1 lets every rank qualify; several four-of-a-kinds still add only 3.
		if (totalOnOfKindNotDeuce (sortedCardsLoser, -1, -1, 4) > 0) {
			s += 3;
		}
		return s;
	}

	/// <summary>
	/// Returns true when actor is null or the next player holding cards has three or more; with one
	/// or two cards left there, a random roll can return false.
	/// </summary>
	public static bool checkPlayerNext (OfflinePlayer actor) {
		if (actor != null) {
			int countNext;
			// Seat indexes wrap from 3 back to 0, and listPlayer is indexed by player id.
			int nextPos = actor.id + 1;
			if (nextPos == 4) {
				nextPos = 0;
			}
			
			do {
				// The actor's own seat counts as empty, so the search passes over it to the next
				// player with cards.
				if (actor.id != OfflineBaseTable.listPlayer [nextPos].id) {
					countNext = OfflineBaseTable.listPlayer [nextPos].getCardList ().Count;
				} else {
					countNext = 0;
				}
				if (countNext == 0) {
					nextPos++;
				}
				if (nextPos == 4) {
					nextPos = 0;
				}
			} while (countNext == 0);
			
			if (countNext <= 2) {
				// With 2 cards left ran is Random.value - 0.2, so false needs a value above 0.8
				// (about 20%); with 1 card ran is Random.value, so false needs a value above 0.6
				// (about 40%).
				float ran = Random.value + (2 - countNext) * 0.2f - 0.2f;
				// At seat 0 the added 1 lifts ran to at least 0.8, so the result is always false
				// there.
				if (nextPos == 0) {
					ran++;
				}
				if (ran > 0.6f) {
					return false;
				}
			}
		}
		return true;
	}
	
	public static bool checkKillDeuce (List<OfflineCard> sortedCards, int rankTarget, int suitTarget, int aggression, int countCard = 0) {
		// Counts cards tied up in deuces or repeated ranks; the first deuce counts 1 and each
		// later deuce counts 2.
		int deuce = 0;
		int count = sortedCards.Count;
		for (int i = 0; i < count; i++) {
			if (sortedCards [i].getRank () == OfflineBaseCard.DEUCE) {
				deuce++;
				if (deuce > 1) {
					deuce++;
				}
			} else if (i > 0 && sortedCards [i].getRank () == sortedCards [i - 1].getRank ()) {
				if (i > 1) {
					if (sortedCards [i].getRank () == sortedCards [i - 1].getRank ()) {
						deuce++;
					} else {
						deuce += 2;
					}
				} else {
					deuce += 2;
				}
			}
		}
		// Example: hand 5, 9, 2, 2 counts 1 + 2 = 3 for the deuces, leaving 4 - 3 = 1 free card,
		// so the deuce may be played; otherwise getRandom decides.
		return (count - deuce) < 2 || getRandom(countCard);
	}
	
	/// <summary>
	/// simpleCards is the target run, read lowest first and highest last; a candidate needs the
	/// same length and a top card with a higher rank, or the same rank and a higher suit.
	/// </summary>
	protected static List<OfflineCard> findStraight(List<OfflineCard> sortedCards, OfflineSimpleCard[] simpleCards, int aggression) {
		int numStraight = simpleCards.Length;
		int rankTarget = simpleCards [0].getRank ();
		int rankTarget2 = simpleCards [numStraight - 1].getRank ();
		int suitTarget2 = simpleCards [numStraight - 1].getSuit ();

		string targetLog = string.Empty;
		for (int k = 0; k < numStraight; k++) {
			targetLog += simpleCards [k].getRank () + "_" + simpleCards [k].getSuit () + ", ";
		}
		UnityEngine.Debug.Log (targetLog);
		
		int countList = sortedCards.Count;
		if (countList < numStraight) {
			return new List<OfflineCard> ();
		}
		
		List<List<OfflineCard>> resultListAll = new List<List<OfflineCard>> ();
		List<OfflineCard> tempLst = new List<OfflineCard> ();
		for (int i = 0; i < countList; i++) {
			tempLst.Add (sortedCards [i]);

			int currentRank = sortedCards [i].getRank ();
			// Start cards below the target's lowest rank cannot begin a run.
			if (currentRank < rankTarget) {
				tempLst.Clear ();
				continue;
			}

			for (int j = i + 1; j < countList; j++) {
				// Once a run grows past the needed length without beating the target, this start
				// is dropped; a later start index tries the shifted window.
				if (tempLst.Count > numStraight) {
					break;
				}
				OfflineCard card = sortedCards [j];
				// A deuce never extends a run.
				if (card.getRank () != OfflineBaseCard.DEUCE && card.getRank () == currentRank + 1) {
					tempLst.Add (card);
					currentRank = card.getRank ();
				} else if (card.getRank () == currentRank) {
					if (tempLst.Count == numStraight) {
						tempLst [tempLst.Count-1] = card;
					}
				} else {
					//break loop
					tempLst.Clear ();
					break;
				}
				//break inner loop
				if (tempLst.Count == numStraight) {
					int lastRank = tempLst [tempLst.Count - 1].getRank ();
					int lastSuit = tempLst [tempLst.Count - 1].getSuit ();
					// Example: against 5-6-7, a run of 5-6-7 counts only if its 7 has a higher
					// suit, while 6-7-8 always counts because 8 > 7.
					if (lastRank > rankTarget2 || (lastRank == rankTarget2 && lastSuit > suitTarget2)) {
						UnityEngine.Debug.Log ("add end " + card.getRank () + "_" + card.getSuit ());
						resultListAll.Add (new List<OfflineCard> (tempLst));
						break;
					}
				}
			}
			tempLst.Clear ();
		}

		return getResultFromAll (resultListAll, aggression);
	}
	
	/// <summary>
	/// Looks for totalPair pairs of consecutive ranks, such as 4-4-5-5-6-6 for totalPair 3, and
	/// needs at least six cards; the top card of the highest pair must beat rankTarget and
	/// suitTarget.
	/// </summary>
	public static List<OfflineCard> findStraightTwoPair(List<OfflineCard> sortedCards, int rankTarget, int suitTarget, int totalPair, int aggression) {
			List<OfflineCard> result = new List<OfflineCard> ();
			int totalPair2 = totalPair * 2;
			int cardCnt = sortedCards.Count;
			if (cardCnt < 6) {
				return result;
			}

			OfflineCard firstCard = sortedCards [0];
			int currentRank = firstCard.getRank ();
			result.Add (firstCard);
			List<List<OfflineCard>> resultListAll = new List<List<OfflineCard>> ();
			
			for (int i = 1; i < cardCnt; i++) {
				OfflineCard card = sortedCards [i];
				// Deuces cannot form a pair here; a change of rank makes this card the first of a
				// new possible pair.
				if (card.getRank () == currentRank && card.getRank () != OfflineBaseCard.DEUCE) {
					result.Add (card);
				} else {
					result.Clear ();
					result.Add (card);
					currentRank = card.getRank();
					continue;
				}
			
				// A pair has just formed, so the inner loop looks ahead for pairs of the next
				// ranks; cards of other ranks are skipped, and a gap ends the scan when the list
				// runs out.
				if (result.Count == 2) {
					currentRank++;

					List<OfflineCard> nextPair = new List<OfflineCard> ();
					for (int j = i + 1; j < sortedCards.Count; j++) {
						card = sortedCards [j];
						if (card.getRank () == currentRank && card.getRank () != OfflineBaseCard.DEUCE) {
							nextPair.Add (card);
							if (nextPair.Count == 2) {
								currentRank++;
								result.AddRange (nextPair);
								nextPair.Clear();
							}
							if (result.Count == totalPair2) {
								// card is the second card of the last pair added, so it is the top
								// card of the whole run that is compared with the target.
								if (card.getRank () > rankTarget || (card.getRank() == rankTarget && card.getSuit () > suitTarget)) {
									resultListAll.Add (new List<OfflineCard> (result));
								}
								result.Clear ();
								break;
							}
						}
					}
				}
				// Cleared after every pair attempt, so a third card of the same rank starts over
				// instead of pairing with the second.
				result.Clear ();
			}

			UnityEngine.Debug.Log ("resultListAll : " + resultListAll.Count);
			return getResultFromAll (resultListAll, aggression);
	}
	
	/// <summary>
	/// With probability set by getRandom it walks from the highest card down; otherwise it plays
	/// the lowest beating card, or only the highest card when checkPlayerNext says the next player
	/// is close to going out. A rank-12 card is kept only when checkKillDeuce allows it.
	/// </summary>
	protected static List<OfflineCard> getHighCard(List<OfflineCard> sortedCards, int rankTarget, int suitTarget, int aggression, int countCard = 0, OfflinePlayer actor = null) {
		List<OfflineCard> result = new List<OfflineCard> ();
			int count = sortedCards.Count;
			// This top-down branch runs whenever countCard is 1, with a 75%, 50% or 25% chance for
			// 2, 3 or 4, and never otherwise, including the default of 0.
			if (getRandom (countCard)) {
				for (int i = count - 1; i >= 0; i--) { 
					OfflineCard card = sortedCards [i];
					if (card.getRank () > rankTarget || (card.getRank () == rankTarget && card.getSuit () > suitTarget)) {
						result.Add (card);
						if (card.getRank () != OfflineBaseCard.DEUCE) {
							return result;
						} else {
							if (checkKillDeuce (sortedCards, rankTarget, suitTarget, aggression, countCard)) { 
								return result;
							} else {
								// A refused deuce is dropped, and the walk moves on to the next
								// lower card.
								result = new List<OfflineCard> ();
							}
						}
					} else {
						// When the first card that fails to beat the target is reached, the card
						// just above it is the lowest one that beats it, unless it is a refused 2.
						if (i < count - 1 && sortedCards [i + 1].getRank () != OfflineBaseCard.DEUCE) {
							result.Add (sortedCards [i + 1]);
							return result;
						} else {
							return new List<OfflineCard> ();
						}
					}
				}
			} else {
				// This branch scans upward from the lowest card, so the first beating card found
				// is the cheapest.
				if (checkPlayerNext (actor)) {
					for (int i = 0; i < count; i++) {
						OfflineCard card = sortedCards [i];
						if (card.getRank () > rankTarget || (card.getRank () == rankTarget && card.getSuit () > suitTarget)) {
							result.Add (card);
							if (card.getRank () != OfflineBaseCard.DEUCE) {
								return result;
							} else {
								if (checkKillDeuce (sortedCards, rankTarget, suitTarget, aggression, countCard)) { 
									return result;
								} else if (actor != null && actor.id == 0 && countCard < 8) {
									return result;
								} else {
									result = new List<OfflineCard> ();
								}
							}
						}
					}
				} else {
					OfflineCard card;
					if (sortedCards.Count > 1) {
						card = sortedCards [sortedCards.Count - 1];
					} else if (sortedCards.Count == 1) {
						card = sortedCards [0];
					} else {
						return new List<OfflineCard> ();
					}
					
					if (card.getRank () > rankTarget || (card.getRank () == rankTarget && card.getSuit () > suitTarget)) {
						result.Add (card);
						return result;
					} else {
						return new List<OfflineCard> ();
					}
				}
			}
			
			if (result.Count < 1) {
				return new List<OfflineCard> ();
			} else {
				return result;
			}
	}
	
	/// <summary>
	/// Collects groups of totalOfKind equal cards at or above rankTarget; at exactly rankTarget the
	/// group's second card must have a suit of at least suitTarget.
	/// </summary>
	public static List<OfflineCard> getOnOfKind(List<OfflineCard> sortedCards, int rankTarget, int suitTarget, int totalOfKind, int aggression, bool isDeuce = false) {
			List<OfflineCard> result = new List<OfflineCard> ();
			int countList = sortedCards.Count;
			if (countList < totalOfKind) {
				return result;
			}
			OfflineCard firstCard = sortedCards [0];
			int currentRank = firstCard.getRank ();
			result.Add (firstCard);
			
			List<List<OfflineCard>> resultListAll = new List<List<OfflineCard>> ();
			
			for (int i = 1; i < countList; i++) { 
				OfflineCard item = sortedCards [i];
				// With more than five cards, no deuce request and aggression under 150, deuces are
				// held back and break any group.
				if (countList > 5 && item.getRank () == OfflineBaseCard.DEUCE && !isDeuce && aggression < 150) {
					result.Clear ();
					currentRank = item.getRank ();
					continue;
				}
				// Because result is cleared after each full group, four 7s with totalOfKind 2 give
				// two candidates, 7-7 and 7-7.
				if (item.getRank () == currentRank && currentRank >= rankTarget) {
					result.Add (item);
					if (result.Count == totalOfKind) {
						if (result [1].getSuit () < suitTarget && result [1].getRank () == rankTarget) {
							result.Clear ();
							continue;
						} else {
							resultListAll.Add (new List<OfflineCard> (result));
							result.Clear ();
							continue;
						}
					} else {
						continue;
					}
				} else {
					result.Clear ();
					result.Add (item);
					currentRank = item.getRank ();
					continue;
				}
			}
			return getResultFromAll (resultListAll, aggression);
	}
	
	/// <summary>
	/// The chance falls as countCard rises: 1 always, 2 at 75%, 3 at 50%, 4 at 25%, and 0 or more
	/// than 4 never.
	/// </summary>
	public static bool getRandom(int countCard) {
		if (countCard == 1) {
			return true;
		} else if (countCard == 2) {
			if (Random.value < 0.75f) {
				return true;
			}
		} else if (countCard == 3) {
			if (Random.value < 0.5f) {
				return true;
			}
		} else if (countCard == 4) {
			if (Random.value < 0.25f) {
				return true;
			}
		}
		return false;
	}
	
	protected static List<OfflineCard> getResultFromAll(List<List<OfflineCard>> allList, int aggression) {
			int total = allList.Count;
			// Unity's int Range excludes its maximum, so rnd falls in 0..total-1.
			int rnd = UnityEngine.Random.Range (0, total);
			if (total < 1) {
				return new List<OfflineCard> ();  
			} else if (total > 2 && aggression >= 100) {
				return allList [rnd];
			} else {//if no have else fallback 
				return allList [0];
			}
	}
	
	public static OfflineCard getThreeSpade(List<OfflineCard> list) {
			foreach (OfflineCard card in list) {
				if (card.getRank () == OfflineBaseCard.THREE && card.getSuit () == OfflineBaseCard.SPADES) {
					return card;
				}
			}
			return null;
	}
	
	public static bool hasCard(OfflineSimpleCard[] list, int rank) {
		if (list != null) {
			foreach (OfflineSimpleCard card in list) {
				if (card.getRank () == rank) {
					return true;
				}
			}
		}
		return false;
	}
	
	public static bool hasCard(OfflineSimpleCard[] list, int rank, int suit) {
		if (list != null) {
			foreach (OfflineSimpleCard card in list) {
				if (card.getRank () == rank && card.getSuit () == suit) {
					return true;
				}
			}
		}
		return false;
	}
	
	public static bool hasCardRank(List<OfflineCard> list, int rank) {
			foreach (OfflineCard card in list) {
				if (card.getRank () == rank) {
					return true;
				}
			}
			return false;
	}
	
	/*------------------------public static---------------------------------*/
	public static bool isBlack(OfflineCard card) {
		if (card.getSuit () == OfflineBaseCard.SPADES || card.getSuit () == OfflineBaseCard.CLUBS) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// For each start index, records the longest run of consecutive ranks reachable from it, if it
	/// holds three or more cards; deuces never extend a run, and repeated ranks are skipped.
	/// </summary>
	protected static List<List<OfflineCard>> randomStraight (List<OfflineCard> sortedCards) {
			int countList = sortedCards.Count;
			if (countList < 3) {
				return new List<List<OfflineCard>> ();
			}
			List<List<OfflineCard>> resultListAll = new List<List<OfflineCard>> ();
			List<OfflineCard> result = new List<OfflineCard> ();
			
			for (int i = 0; i < countList; i++) { 
				result.Add (sortedCards [i]);
				int currentRank = sortedCards [i].getRank ();
				for (int j = i + 1; j < countList; j++) { 
					OfflineCard card = sortedCards [j];
					if (card.getRank () != OfflineBaseCard.DEUCE && card.getRank () == currentRank + 1) {
						result.Add (card);
						currentRank = card.getRank ();
					} else if (card.getRank () != currentRank) {
						break;

					}
				}
				if (result.Count > 2) {
					resultListAll.Add (new List<OfflineCard> (result));
				}
				result.Clear ();
			}
			return resultListAll;
	}
	
	/// <summary>
	/// Counts groups of totalOfKind equal non-deuce cards at or above rankTarget; suitTarget is not
	/// read.
	/// </summary>
	public static int totalOnOfKindNotDeuce(List<OfflineCard> sortedCards, int rankTarget, int suitTarget, int totalOfKind) {
			List<OfflineCard> result = new List<OfflineCard> ();
			int countList = sortedCards.Count;
			if (countList < totalOfKind) {
				return 0;
			}
			
			OfflineCard firstCard = sortedCards [0];
			int currentRank = firstCard.getRank ();
			result.Add (firstCard);
			int resultCnt = 0;
			
			for (int i = 1; i < countList; i++) { 
				OfflineCard item = sortedCards [i];
				if (item.getRank () == currentRank && currentRank >= rankTarget && item.getRank () != OfflineBaseCard.DEUCE) {
					result.Add (item);
					// The count rises only when the group reaches the exact size, so four 7s with
					// totalOfKind 2 count once, unlike getOnOfKind, which would find two.
					if (result.Count == totalOfKind) { 
						resultCnt++;
					}
				} else {
					result.Clear ();
					result.Add (item);
					currentRank = item.getRank ();
					continue;
				}
			}
			return resultCnt;
	}
}
