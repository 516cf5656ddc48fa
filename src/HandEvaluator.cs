/*
 * Classifies sets of cards into HandValueType values, decides whether a play may follow the
 * previous one, and detects instant-win hands and special beats. Every public method first sorts
 * its list in place with CardCompare. The private finders expect that order: equal ranks sit
 * together, and the next rank is looked for later in the list. getEvalueCard labels a play,
 * checkValid compares it with the previous EvalueResult through each set's last card, and
 * playerKillOrFault calls the reward and penalty methods on the two players after a special beat.
 */
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;

public class HandEvaluator
{
    /// <summary>
    /// Checks the instant-win shapes in a fixed order and returns the cards of the first one found,
    /// or null; the caller's list is re-sorted. The shapes are a pair run of 10 or more cards, a
    /// straight of 12 or more, exactly 12 cards in pairs, or a four of a kind of deuces or threes.
    /// Only the first four of a kind in sort order is looked at.
    /// </summary>
    public static List<OfflineCard> checkForWinST(List<OfflineCard> sortedCards)
    {
        sortedCards.Sort(new CardCompare());
        List<OfflineCard> tmp;

        tmp = findStraightTwoPair(sortedCards);
        if (tmp != null && tmp.Count >= 10)
        {
            Debug.Log("check win: 5 doi thong | 5 straightTwoPair");
            return tmp;
        }

        tmp = findStraight(sortedCards);
        if (tmp != null && tmp.Count >= 12)
        {
            Debug.Log("check win: sanh rong - 3 -> A");
            return tmp;
        }

        tmp = findSixTwoPair(sortedCards);
        if (tmp.Count == 12)
        {
            Debug.Log("check win: 6 doi");
            return tmp;
        }

        tmp = findFourOfKind(sortedCards);
        if (tmp.Count == 4 && (tmp[0].getRank() == OfflineBaseCard.DEUCE || tmp[0].getRank() == OfflineBaseCard.THREE))
        {
            Debug.Log("check win: Tu quy 3 va tu quy 2");
            return tmp;
        }

        return null;
    }

    /// <summary>
    /// Returns true when sortedCards form a valid play and either e is null, which means leading,
    /// or the play beats e. The usual rule needs the same type and count and a higher last card, by
    /// rank and then by suit. The other clauses are special beats: a single deuce falls to a pair
    /// run or four of a kind, a pair of deuces to an 8-card pair run or four of a kind, a 6-card
    /// pair run to four of a kind or an 8-card pair run, and four of a kind to an 8-card pair run.
    /// </summary>
    public static bool checkValid(List<OfflineCard> sortedCards, EvalueResult e)
    {
        if (sortedCards == null || sortedCards.Count < 1)
        {
            return false;
        }



        sortedCards.Sort(new CardCompare());

        EvalueResult e2 = getEvalueCard(sortedCards);
        if (e2 == null)
        {
            return false;
        }

        if (e == null)
        {
            return true;
        }

        // So cards den truoc
        int handValueType = e2.getHandValueType();
        int prevHandValueType = e.getHandValueType();
        int total2 = sortedCards.Count;
        int total1 = e.getSimpleCards().Length;

        // Only the last card of each set is compared, taken after sorting as that set's highest.
        OfflineCard cTemp = sortedCards[total2 - 1];

        OfflineSimpleCard sTemp = e.getSimpleCards()[total1 - 1];


        return (handValueType == prevHandValueType && total1 == total2 && (cTemp.getRank() > sTemp.getRank() || (cTemp.getRank() == sTemp.getRank() && cTemp.getSuit() > sTemp.getSuit())))
               || (prevHandValueType == HandValueType.HIGH_CARD && handValueType == HandValueType.HIGH_CARD && cTemp.getRank() == sTemp.getRank() && (cTemp.getSuit() > sTemp.getSuit()))
               || (prevHandValueType == HandValueType.HIGH_CARD && sTemp.getRank() == OfflineBaseCard.DEUCE && (handValueType == HandValueType.STRAIGHT_TWO_PAIR || handValueType == HandValueType.FOUR_OF_A_KIND))
               || (prevHandValueType == HandValueType.ONE_PAIR && sTemp.getRank() == OfflineBaseCard.DEUCE && (handValueType == HandValueType.STRAIGHT_TWO_PAIR && total2 == 8 || handValueType == HandValueType.FOUR_OF_A_KIND))
               || (prevHandValueType == HandValueType.STRAIGHT_TWO_PAIR && total1 == 6 && (handValueType == HandValueType.FOUR_OF_A_KIND || (handValueType == HandValueType.STRAIGHT_TWO_PAIR && total2 == 8)))
               || (prevHandValueType == HandValueType.FOUR_OF_A_KIND && handValueType == HandValueType.STRAIGHT_TWO_PAIR && total2 == 8);
    }

    /// <summary>
    /// In a sorted list a four of a kind is four neighbours, so equal ranks at i and i+3 are enough
    /// to find it. The cards come back in the order i, i+3, i+2, i+1, and an empty list, not null,
    /// means none was found.
    /// </summary>
    private static List<OfflineCard> findFourOfKind(List<OfflineCard> sortedCards)
    {
        List<OfflineCard> result = new List<OfflineCard>();
        int total = sortedCards.Count;
        if (total >= 4)
        {
            for (int i = 0; i < total - 3; i++)
            {
                OfflineCard cTemp = sortedCards[i];
                OfflineCard cTemp2 = sortedCards[i + 3];
                if (cTemp2.getRank() == cTemp.getRank())
                {
                    result.Add(cTemp);
                    result.Add(cTemp2);
                    result.Add(sortedCards[i + 2]);
                    result.Add(sortedCards[i + 1]);
                    return result;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Collects pairs of adjacent equal ranks, and a third card of a rank starts a new pair.
    /// Example: 5,5,5,7,7 gives 5,5,7,7, and four of a kind counts as two pairs. An empty input
    /// gives an empty list.
    /// </summary>
    private static List<OfflineCard> findSixTwoPair(List<OfflineCard> sortedCards)
    {
        List<OfflineCard> result = new List<OfflineCard>();
        int total = sortedCards.Count;
        if (total != 0)
        {
            int totalPair = 0;
            int currentTotalKind = 1;
            OfflineCard c = sortedCards[0];
            int tmpRank = c.getRank();
            List<OfflineCard> cTemp = new List<OfflineCard>();
            cTemp.Add(c);
            for (int i = 1; i < total; i++)
            {
                c = sortedCards[i];
                if (c.getRank() == tmpRank)
                {
                    currentTotalKind++;
                    cTemp.Add(c);
                    if (currentTotalKind == 2)
                    {
                        totalPair++;
                        currentTotalKind = 0;
                        result.AddRange(new List<OfflineCard>(cTemp));
                        cTemp.Clear();
                    }
                    continue;
                }
                cTemp.Clear();
                cTemp.Add(c);
                currentTotalKind = 1;
                tmpRank = c.getRank();
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first run of three or more rising ranks, trying start cards from the lowest;
    /// duplicate ranks are passed over, and a deuce never extends the run. Example: 3,4,4,5,9 gives
    /// 3,4,5. getEvalueCard compares the run's length with the whole play, so a play with a
    /// duplicate rank is never a straight.
    /// </summary>
    private static List<OfflineCard> findStraight(List<OfflineCard> sortedCards)
    {
        int total = sortedCards.Count;
        if (total >= 3)
        {
            List<OfflineCard> result = new List<OfflineCard>();
            for (int i = 0; i < total; i++)
            {
                result.Add(sortedCards[i]);
                int tmpRank = sortedCards[i].getRank();
                for (int j = i + 1; j < total; j++)
                {
                    OfflineCard card = sortedCards[j];
                    if (card.getRank() != OfflineBaseCard.DEUCE && card.getRank() == tmpRank + 1)
                    {
                        result.Add(card);
                        tmpRank = card.getRank();
                    }
                    else if (card.getRank() != tmpRank)
                    {
                        break;
                    }
                }
                if (result.Count >= 3)
                {
                    return result;
                }
                result.Clear();
            }
        }
        return null;
    }

    /// <summary>
    /// Makes two passes from each start index: the first counts how many consecutive ranks hold at
    /// least a pair, and the second collects two cards of each of those ranks. Only starts with six
    /// or more cards from i onward are tried, and starts inside a stretch already scanned are
    /// skipped through totalCountFor. A run needs more than two pairs, the first start with one
    /// returns its cards, and null means none was found.
    /// </summary>
    private static List<OfflineCard> findStraightTwoPair(List<OfflineCard> sortedCards)
    {
        int totalCountFor = 0;
        int total = sortedCards.Count;
        for (int i = 0; i < total - 5; i++)
        {
            if (i < totalCountFor)
            {
                continue;
            }

            int currentTotalKindCount = 0;
            int totalKindHasInSeq = 0;
            int tmpRank1 = sortedCards[i].getRank();
            OfflineCard c;
            for (int j = i; j < total; j++)
            {
                totalCountFor = j;

                c = sortedCards[j];
                if (c.getRank() == tmpRank1)
                {
                    totalKindHasInSeq++;
                    if (totalKindHasInSeq == 2)
                    {
                        currentTotalKindCount++;
                    }
                }
                else if (totalKindHasInSeq >= 2)
                {
                    totalKindHasInSeq = 0;
                    // A card of the next rank begins counting that rank; any other card ends the
                    // pair run.
                    if (c.getRank() != OfflineBaseCard.DEUCE && c.getRank() - tmpRank1 == 1)
                    {
                        totalKindHasInSeq++;
                        tmpRank1 = c.getRank();
                        continue;
                    }

                    break;
                }
                else
                {
                    break;
                }
            }


            // Two pairs or fewer are not a pair run. Example: 4,4,5,5,6,6,9 counts three pairs and
            // moves on to collecting.
            if (currentTotalKindCount <= 2)
            {
                continue;
            }

            totalKindHasInSeq = 0;
            List<OfflineCard> result = new List<OfflineCard>();

            int currentTotal = 0;

            tmpRank1 = sortedCards[i].getRank();
            for (int j = i; j < total; j++)
            {
                c = sortedCards[j];
                if (c.getRank() == tmpRank1)
                {
                    totalKindHasInSeq++;
                    if (totalKindHasInSeq >= 3)
                    {
                        // A third or fourth card of a rank is skipped, so each rank adds exactly
                        // two cards.
                        continue;
                    }
                    result.Add(c);
                    currentTotal++;
                    continue;
                }
                else if (totalKindHasInSeq < 2)
                {
                    return result;
                }
                totalKindHasInSeq = 0;
                // Collecting stops at a gap, at a deuce, or once every pair counted by the first
                // pass is in. Example: 4,4,5,5,6,6,9 ends at 9 with six cards.
                if (c.getRank() == OfflineBaseCard.DEUCE || c.getRank() - tmpRank1 != 1 || currentTotal >= currentTotalKindCount * 2)
                {
                    return result;
                }
                totalKindHasInSeq++;
                tmpRank1 = c.getRank();
                result.Add(c);
                currentTotal++;
            }
            return result;
        }
        return null;
    }

    /// <summary>
    /// Labels a play by its size: 1 card is a high card, 2 a pair, 3 or 4 a set of one rank or a
    /// straight, and 5 or more a straight or a pair run, with exactly 12 in a straight named a
    /// twelve-card straight. A straight or pair run counts only when it uses every card. Null means
    /// the cards form no recognised play, and the input is sorted in place.
    /// </summary>
    public static EvalueResult getEvalueCard(List<OfflineCard> sortedCards)
    {
        if (sortedCards == null || sortedCards.Count < 1)
        {
            Debug.LogError("wtf??");
            return null;
        }
        sortedCards.Sort(new CardCompare());
        int total = sortedCards.Count;
        switch (total)
        {
            case 1:
                return new EvalueResult(HandValueType.HIGH_CARD, sortedCards);
            case 2:
                {
                    OfflineCard c1 = sortedCards[0];
                    OfflineCard c2 = sortedCards[1];

                    if (c1.getRank() == c2.getRank())
                    {
                        return new EvalueResult(HandValueType.ONE_PAIR, sortedCards);
                    }
                    break;
                }
            case 3:
                {
                    OfflineCard c1 = sortedCards[0];
                    OfflineCard c2 = sortedCards[2];
                    // After sorting, equal first and last ranks mean all three cards share a rank.
                    if (c1.getRank() == c2.getRank())
                    {
                        return new EvalueResult(HandValueType.THREE_OF_A_KIND, sortedCards);
                    }
                    List<OfflineCard> tmp = findStraight(sortedCards);
                    if (tmp != null && tmp.Count == total)
                    {
                        return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
                    }
                    break;
                }
            case 4:
                {
                    OfflineCard c1 = sortedCards[0];
                    OfflineCard c4 = sortedCards[3];
                    if (c1.getRank() == c4.getRank())
                    {
                        return new EvalueResult(HandValueType.FOUR_OF_A_KIND, sortedCards);
                    }
                    List<OfflineCard> tmp = findStraight(sortedCards);
                    if (tmp != null && tmp.Count == total)
                    {
                        return new EvalueResult(HandValueType.STRAIGHT, sortedCards);
                    }
                    break;
                }
            default:
                {
                    List<OfflineCard> tmp = findStraight(sortedCards);
                    if (tmp != null && tmp.Count == total)
                    {
                        return new EvalueResult(total == 12 ? HandValueType.TWELVE_CARD_STRAIGHT : HandValueType.STRAIGHT, sortedCards);
                    }
                    List<OfflineCard> pairs = findStraightTwoPair(sortedCards);
                    if (pairs != null && pairs.Count == total)
                    {
                        return new EvalueResult(HandValueType.STRAIGHT_TWO_PAIR, sortedCards);
                    }
                    break;
                }
        }

        return null;
    }

    /// <summary>
    /// After actor's play e2 beats oldPlayer's play e, checks the special beats also accepted by
    /// checkValid and calls the reward on actor and the penalty on oldPlayer. A case fires only
    /// while oldPlayer still holds cards. The cases differ in the previous type or in the new type,
    /// so at most one fires per call.
    /// </summary>
    public static void playerKillOrFault(EvalueResult e, EvalueResult e2, OfflinePlayer actor, OfflinePlayer oldPlayer)
    {
        if (e != null && e2 != null)
        {
            int handValueType2 = e2.getHandValueType();
            int prevHandValueType = e.getHandValueType();
            int total2 = e2.getSimpleCards().Length;
            OfflineSimpleCard sTemp = e2.getSimpleCards()[total2 - 1];

            int total1 = e.getSimpleCards().Length;
            OfflineSimpleCard s1 = e.getSimpleCards()[total1 - 1];
            if (
                prevHandValueType == HandValueType.HIGH_CARD && s1.getRank() == OfflineBaseCard.DEUCE
                && (handValueType2 == HandValueType.STRAIGHT_TWO_PAIR || handValueType2 == HandValueType.FOUR_OF_A_KIND)
                )
            {
                if (oldPlayer.getCardList().Count > 0)
                {
                    actor.KillDeuce();
                    oldPlayer.FailKillDeuce();
                }
            }
            if (prevHandValueType == HandValueType.ONE_PAIR && s1.getRank() == OfflineBaseCard.DEUCE
                && (
                    (handValueType2 == HandValueType.STRAIGHT_TWO_PAIR && total2 == 8) ||
                    handValueType2 == HandValueType.FOUR_OF_A_KIND)
                )
            {
                if (oldPlayer.getCardList().Count > 0)
                {
                    actor.KillPairDeuce();
                    oldPlayer.FailKillPairDeuce();
                }
            }

            if (prevHandValueType == HandValueType.STRAIGHT_TWO_PAIR && total1 == 6
                && (handValueType2 == HandValueType.FOUR_OF_A_KIND ||
                    (handValueType2 == HandValueType.STRAIGHT_TWO_PAIR && total2 == 8))
                )
            {
                if (oldPlayer.getCardList().Count > 0)
                {
                    actor.KillStraightPair();
                    oldPlayer.FailKillStraightPair();
                }
            }
            // Four of a kind over four of a kind is rewarded only while the shared flag
            // OfflineBaseTable.isDeuce is set; the 8-card pair run case below needs no flag.
            if (
            (prevHandValueType == HandValueType.FOUR_OF_A_KIND && handValueType2 == HandValueType.FOUR_OF_A_KIND && oldPlayer.getCardList().Count > 0 && OfflineBaseTable.isDeuce))
            {
                actor.KillFourDeuce();
                oldPlayer.FailKillFourDeuce();
            }

            if (prevHandValueType == HandValueType.FOUR_OF_A_KIND && handValueType2 == HandValueType.STRAIGHT_TWO_PAIR && total2 == 8 && oldPlayer.getCardList().Count > 0)
            {
                actor.KillFourDeuce();
                oldPlayer.FailKillFourDeuce();
            }
        }
    }
}
