/*
 * Rearranges bot hands in fake-card mode: a group of cards is picked from all bot hands for the
 * acting player, and the remaining pooled cards are dealt out again at random among the bots.
 * findStraight and getOnOfKind look for a run or a same-rank group in a CardCompare-sorted list,
 * and getCardFake chooses between them on a copy. randomHighCard sizes the group from the current
 * play, then switches hands only if no new hand passes HandEvaluator.checkForWinST as an instant
 * win. An empty list from it means nothing was switched.
 */
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;

public class FakeBotExecutes
{

    /// <summary>
    /// Tries each start index for a run of totalOfKind rising ranks, returning as soon as the run
    /// is long enough; equal ranks are passed over, a gap clears the run, and a deuce never extends
    /// it. Example: ranks 4,5,5,6 with totalOfKind 3 gives 4, then 5, skips the second 5, adds 6
    /// and returns 4,5,6. Fewer than three cards, or no run, gives null.
    /// </summary>
    protected static List<OfflineCard> findStraight(List<OfflineCard> sortedCards, int totalOfKind)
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
                    else if (card.getRank() == tmpRank)
                    {
                        if (result.Count == totalOfKind)
                        {
                            result[result.Count - 1] = card;
                        }
                    }
                    else
                    {
                        result.Clear();
                        break;
                    }
                    if (result.Count == totalOfKind)
                    {
                        return result;
                    }
                }
                if (result.Count >= totalOfKind)
                {
                    return result;
                }
                result.Clear();
            }
        }
        return null;
    }

    /// <summary>
    /// count is the group size, and isStraight picks a run instead of a same-rank group; the search
    /// gets a copy of cardList.
    /// </summary>
    public static List<OfflineCard> getCardFake(List<OfflineCard> cardList, int count, bool isStraight)
    {
        if (!isStraight)
        {
            return getOnOfKind(new List<OfflineCard>(cardList), count);
        }
        return findStraight(new List<OfflineCard>(cardList), count);
    }

    /// <summary>
    /// Returns totalOfKind cards of one rank other than 12. Returns an empty list when too few cards
    /// are given, and null when no group is found.
    /// </summary>
    protected static List<OfflineCard> getOnOfKind(List<OfflineCard> sortedCards, int totalOfKind)
    {
        List<OfflineCard> result = new List<OfflineCard>();
        int total = sortedCards.Count;
        if (total < totalOfKind)
        {
            return result;
        }

        // Walks the sorted list keeping the current same-rank streak, and a new rank restarts it;
        // because a deuce never extends a streak, deuces never form a group here.
        OfflineCard card = sortedCards[0];
        int tmpRank = card.getRank();
        result.Add(card);
        for (int i = 1; i < total; i++)
        {
            card = sortedCards[i];
            if (card.getRank() == tmpRank && card.getRank() != OfflineBaseCard.DEUCE)
            {
                result.Add(card);
                if (result.Count == totalOfKind)
                {
                    return result;
                }
                continue;
            }
            result.Clear();
            result.Add(card);
            tmpRank = card.getRank();
        }
        return null;
    }

    /// <summary>
    /// Returns the group given to actor, or an empty list when fake mode is off, no group fits, or
    /// a new hand would win outright. The size of sortedCards sets the shape: up to 2 asks for a
    /// same-rank group of that size, 3 flips a coin between a run and a group and tries the other
    /// on failure, 4 or more asks for a run, and forceFourOfKind asks for four of one rank instead.
    /// </summary>
    public static List<OfflineCard> randomHighCard(List<OfflineCard> sortedCards, bool forceFourOfKind, OfflinePlayer actor)
    {

        if (MainMenu.isUseFakeCard())
        {
            List<OfflinePlayer> list = OfflineTable.getInstance().getHasTurnPlayers();
            List<OfflineCard> mCards = new List<OfflineCard>();
            Debug.Log("----------- c cards for " + actor.name + " |total: " + sortedCards.Count + "|total: " + actor.getCardList().Count + " --------------");

            foreach (var p in list)
            {
                // Only bots' cards enter the pool, so only bot hands are rebuilt below.
                if (p.isBot)
                {
                    Debug.Log("----------- c cards for " + p.name + " |total: " + p.getCardList().Count + "--------------");
                    mCards.AddRange(p.getCardList());
                }
            }


            int tmpTotal = sortedCards.Count;

            // The searches find runs and groups among neighbouring cards, so they need this
            // CardCompare order.
            mCards.Sort(new CardCompare());

            List<OfflineCard> fakeList = null;
            if (forceFourOfKind)
            {
                fakeList = getCardFake(new List<OfflineCard>(mCards), 4, false);
            }
            else
            {
                if (tmpTotal <= 2)
                {
                    fakeList = getCardFake(new List<OfflineCard>(mCards), tmpTotal, false);
                }
                else if (tmpTotal < 4)
                {
                    bool tmpStraight = Random.value > 0.5f;
                    fakeList = getCardFake(new List<OfflineCard>(mCards), tmpTotal, tmpStraight);
                    if (fakeList == null || fakeList.Count < 1)
                    {
                        fakeList = getCardFake(new List<OfflineCard>(mCards), tmpTotal, !tmpStraight);
                    }
                }
                else
                {
                    fakeList = getCardFake(new List<OfflineCard>(mCards), tmpTotal, true);
                }
            }

            // The group may not exceed the play size. Example: forceFourOfKind with a 3-card play
            // finds four cards, fails this check and switches nothing.
            if (fakeList != null && fakeList.Count > 0 && fakeList.Count <= tmpTotal)
            {
                // Group cards leave the pool so no other hand is dealt them again.
                foreach (var c in fakeList)
                {
                    mCards.Remove(c);
                }

                IDictionary<string, List<OfflineCard>> mapSwitch = new Dictionary<string, List<OfflineCard>>();


                int totalNeedForAll = 0;


                // Working copy of the pool that shrinks as cards are drawn; mCards keeps its size
                // through the draws below.
                List<OfflineCard> tmpCardPer = new List<OfflineCard>();
                for (int i = 0; i < mCards.Count; i++)
                {
                    tmpCardPer.Add(mCards[i]);
                }

                // The actor's new hand keeps its current size and is made of the group plus random
                // pool cards. Example: actor holds 10 cards and the group has 3, so 7 are drawn.
                int tmpTotalCard = actor.getCardList().Count - fakeList.Count;

                List<OfflineCard> groupList = new List<OfflineCard>(fakeList);

                for (int k = 0; k < tmpTotalCard; k++)
                {
                    int removeFor = Random.Range(0, tmpCardPer.Count);
                    groupList.Add(tmpCardPer[removeFor]);
                    tmpCardPer.RemoveAt(removeFor);
                }
                totalNeedForAll += tmpTotalCard;
                // A new hand that would win outright abandons the whole switch before any player's
                // cards change.
                var tmpWinCards1 = HandEvaluator.checkForWinST(groupList);
                if (tmpWinCards1 != null && tmpWinCards1.Count > 0)
                {
                    return new List<OfflineCard>();
                }
                // Hands are keyed by player name, and Dictionary.Add throws on a repeated key, so
                // names must be unique.
                mapSwitch.Add(actor.name, groupList);

                foreach (var p in list)
                {
                    if (p.isBot && !p.name.Equals(actor.name))
                    {
                        // Each other bot gets a fresh random hand of its current size from what is
                        // left in tmpCardPer.
                        tmpTotalCard = p.getCardList().Count;
                        if (mCards.Count < tmpTotalCard)
                        {
                            Debug.LogError("-------WTF?? " + mCards.Count + "| total: " + tmpTotalCard);
                            continue;
                        }
                        groupList = new List<OfflineCard>();
                        for (int k = 0; k < tmpTotalCard; k++)
                        {
                            int removeFor = Random.Range(0, tmpCardPer.Count);
                            groupList.Add(tmpCardPer[removeFor]);
                            tmpCardPer.RemoveAt(removeFor);
                        }

                        totalNeedForAll += tmpTotalCard;

                        var tmpWinCards = HandEvaluator.checkForWinST(groupList);
                        if (tmpWinCards != null && tmpWinCards.Count > 0)
                        {
                            return new List<OfflineCard>();
                        }
                        mapSwitch.Add(p.name, groupList);
                    }
                }
                // Switching starts only after every hand in mapSwitch passed the win check, so all
                // of them change together.
                foreach (var p in list)
                {
                    if (mapSwitch.ContainsKey(p.name))
                    {
                        p.switchFakeCards(mapSwitch[p.name]);
                    }
                }
                // afterSwitch runs for the other bots only, once all hands are in place; the actor
                // is switched without it.
                foreach (OfflinePlayer p in list)
                {
                    if (p.isBot && !p.name.Equals(actor.name))
                    {
                        p.afterSwitch();
                    }
                }
                Debug.Log("----------- Hacked --------------");
                return fakeList;
            }
            else
            {
                Debug.Log("----------- not Hack --------------");
            }
        }
        return new List<OfflineCard>();
    }
}
