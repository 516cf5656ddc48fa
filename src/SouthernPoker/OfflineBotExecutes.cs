/*
 * Chooses which cards a computer player plays in the offline game. getCards is the entry point: it
 * may raise aggression or hand the choice to FakeBotExecutes, then passes a copy of the hand to
 * getCardList. getCardList sorts that copy and dispatches on the hand type of evalueResult to one
 * of the answer methods, or to randomHighCard when evalueResult is null. The answer and lead
 * methods follow one pattern: they find combinations with the OfflineBotUtils helpers, remove the
 * ones worth keeping from the list, and pick from what remains. Several of them change the list
 * they receive, so a caller that needs the hand afterwards passes a copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SouthernPoker
{
    public class OfflineBotExecutes : OfflineBotUtils
    {
        public OfflineBotExecutes()
        {
        }

        /// <summary>
        /// Counts the cards whose rank equals OfflineBaseCard.DEUCE, in any order. An empty list
        /// gives 0.
        /// </summary>
        public static int CountDeuce(List<OfflineCard> sortedCards)
        {
            int count = 0;
            for (int i = 0; i < sortedCards.Count; i++)
            {
                if (sortedCards[i].getRank() == OfflineBaseCard.DEUCE)
                {
                    count++;
                }
            }
            return (count);
        }

        /// <summary>
        /// Finds a same-rank set of total cards that getOnOfKind accepts against rank and suit.
        /// Before that search it pulls stronger combinations out of sortedCards, so the answer is
        /// not taken from them. total is 2 from onePairExecute, 3 from oneThreeOfKindExecute and 4
        /// from fourOfKindExecute. The list is changed: the protected combinations are removed, and
        /// past the queen check the match itself is removed too.
        /// </summary>
        public static List<OfflineCard> executePairCard(List<OfflineCard> sortedCards, int rank, int suit, int total, int aggression)
        {
            // Runs of four pairs are set aside whatever total is.
            foreach (OfflineCard card in findStraightTwoPair(sortedCards, -1, -1, 4, aggression))
            {
                sortedCards.Remove(card);
            }
            // For pairs and triples, quads and runs of three pairs are set aside as well. With
            // total 4 the quads stay, so one can be the answer.
            if (total < 4)
            {
                foreach (OfflineCard card in getOnOfKind(sortedCards, -1, -1, 4, aggression, false))
                {
                    sortedCards.Remove(card);
                }
                foreach (OfflineCard card in findStraightTwoPair(sortedCards, -1, -1, 3, aggression))
                {
                    sortedCards.Remove(card);
                }
            }
            List<OfflineCard> onOfKind = getOnOfKind(sortedCards, rank, suit, total, aggression, false);
            // Aggression above 100, a deuce target, or no match returns at once and skips the
            // checks below. The aggression of 151 that getCards can set always takes this exit.
            if (aggression > 100 || rank == OfflineBaseCard.DEUCE || onOfKind.Count <= 0)
            {
                return (onOfKind);
            }
            // Matches up to queens are cheap and are played at once.
            if (onOfKind[0].getRank() <= OfflineBaseCard.QUEEN)
            {
                return (onOfKind);
            }
            // From here the match is removed, so the rest of the hand can be evaluated without it.
            foreach (OfflineCard card in onOfKind)
            {
                sortedCards.Remove(card);
            }
            // If the remaining cards still evaluate to a combination, the match is played.
            if (HandEvaluator.getEvalueCard(sortedCards) != null)
            {
                return (onOfKind);
            }
            // A match made of deuces is held back here by returning an empty list.
            if (onOfKind[0].getRank() == OfflineBaseCard.DEUCE)
            {
                onOfKind.Clear();
                return (onOfKind);
            }
            var ran = UnityEngine.Random.value;
            if (ran > 0.5f)
            {
                return (onOfKind);
            }
            return (onOfKind);
        }

        /// <summary>
        /// Answers four of a kind with a run of four pairs (eight cards). Failing that, it answers
        /// with a higher four of a kind.
        /// </summary>
        public static List<OfflineCard> fourOfKindExecute(List<OfflineCard> sortedCards, OfflineSimpleCard[] simpleCards, int aggression, OfflinePlayer oldPlayer, OfflinePlayer actor)
        {
            int count = sortedCards.Count;
            // This bound comes from the last element of simpleCards, while the quad fallback below
            // uses the first element. A result of exactly eight cards is a full four-pair run.
            List<OfflineCard> list = findStraightTwoPair(sortedCards, simpleCards[simpleCards.Length - 1].getRank(), simpleCards[simpleCards.Length - 1].getSuit(), 4, aggression);
            if (list.Count == 8)
            {
                return list;
            }
            // executePairCard with total 4 sets aside four-pair runs first, so the quad it returns
            // is never cut from one of them.
            List<OfflineCard> higherFour = executePairCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), 4, aggression);
            return (higherFour);
        }

        /// <summary>
        /// Sorts the list in place with CardCompare before dispatching on the hand type of
        /// evalueResult. An empty hand, or a hand type not listed in the switch, yields an empty
        /// list.
        /// </summary>
        public static List<OfflineCard> getCardList(List<OfflineCard> sortedCards, EvalueResult evalueResult, int aggression, OfflinePlayer oldPlayer, OfflinePlayer actor)
        {
            if (sortedCards.Count >= 1)
            {
                sortedCards.Sort(new CardCompare());
                // With no evalueResult the choice goes to randomHighCard, which picks a lead shape
                // at random.
                if (evalueResult == null)
                {
                    return (randomHighCard(sortedCards, aggression, actor));
                }
                int handValueType = evalueResult.getHandValueType();
                OfflineSimpleCard[] simpleCards = evalueResult.getSimpleCards();
                switch (handValueType)
                {
                    case HandValueType.HIGH_CARD:
                        {
                            return (highCardExecute(sortedCards, simpleCards, aggression, oldPlayer, actor));
                        }
                    case HandValueType.ONE_PAIR:
                        {
                            return (onePairExecute(sortedCards, simpleCards, aggression, oldPlayer, actor));
                        }
                    case HandValueType.THREE_OF_A_KIND:
                        {
                            return (oneThreeOfKindExecute(sortedCards, simpleCards, aggression));
                        }
                    case HandValueType.FOUR_OF_A_KIND:
                        {
                            return (fourOfKindExecute(sortedCards, simpleCards, aggression, oldPlayer, actor));
                        }
                    case HandValueType.STRAIGHT:
                        {
                            return (findStraight(sortedCards, simpleCards, aggression));
                        }
                    case HandValueType.STRAIGHT_TWO_PAIR:
                        {
                            return (straightTwoPairExecute(sortedCards, simpleCards, aggression, actor, oldPlayer));
                        }


                }
            }
            return (new List<OfflineCard>());
        }

        /// <summary>
        /// Entry point. It adjusts aggression, may try a FakeBotExecutes play, then computes the
        /// move on a copy of sortedCards. sortedCards itself changes only when the move leaves
        /// between one and four cards; in that case the played cards are removed from it.
        /// </summary>
        public static List<OfflineCard> getCards(string botname, List<OfflineCard> sortedCards, EvalueResult evalueResult, int aggression, OfflinePlayer oldPlayer, OfflinePlayer actor)
        {
            int count = sortedCards.Count;
            // When the previous player holds fewer than four cards and there is a result to
            // answer, aggression is forced to 151. That value is above the 100 and 150 thresholds
            // tested in this class.
            if (oldPlayer != null && oldPlayer.getCardList().Count < 4 && evalueResult != null)
            {
                aggression = 151;
            }
            // The same override applies when answering a single whose top card is a deuce.
            if (evalueResult != null && evalueResult.getHandValueType() == HandValueType.HIGH_CARD && evalueResult.getSimpleCards()[0].getRank() == OfflineBaseCard.DEUCE)
            {
                aggression = 151;
            }
            float num = UnityEngine.Random.value + (2 - count) * 0.2f - 0.3f;
            if (evalueResult == null)
            {
                // When leading with two to four cards and the table allows fakes, FakeBotExecutes
                // picks the lead from a copy half of the time. An empty result falls through to
                // the normal choice.
                if (OfflineTable.getInstance().isValidFake() && count < 5 && count > 1 && UnityEngine.Random.value < 0.5f)
                {
                    List<OfflineCard> list = FakeBotExecutes.randomHighCard(new List<OfflineCard>(sortedCards), false, actor);
                    if (list.Count > 0)
                    {
                        return (list);
                    }
                }
            }
            else if (oldPlayer != null && OfflineTable.getInstance().isValidFake() && count >= 4 && !oldPlayer.isBot)
            {
                int handValueType = evalueResult.getHandValueType();
                int rank = evalueResult.getSimpleCards()[0].getRank();
                // This branch runs only against a non-bot oldPlayer while the bot holds at least
                // four cards. Because && binds tighter than ||, the test reads: a single deuce, or
                // a pair of deuces, or any run of pairs. It then gives a 5% chance of a
                // FakeBotExecutes play with its flag set to true.
                if (handValueType == HandValueType.HIGH_CARD && rank == OfflineBaseCard.DEUCE || handValueType == HandValueType.ONE_PAIR && rank == OfflineBaseCard.DEUCE || handValueType == HandValueType.STRAIGHT_TWO_PAIR)
                {
                    UnityEngine.Debug.Log("Bat buoc tim tu quy");
                    if (UnityEngine.Random.value < 0.05f)
                    {
                        List<OfflineCard> fakeFourOfKind = FakeBotExecutes.randomHighCard(new List<OfflineCard>(sortedCards), true, actor);
                        if (fakeFourOfKind.Count > 0)
                        {
                            return (fakeFourOfKind);
                        }
                    }
                }
            }
            // The copy means getCardList's sorting and removals leave sortedCards untouched.
            List<OfflineCard> cardList = getCardList(new List<OfflineCard>(sortedCards), evalueResult, aggression, oldPlayer, actor);
            // Example: with 7 cards and a 3-card play, 4 cards remain, so the played cards are
            // removed from sortedCards. A 2-card play leaves 5, so sortedCards keeps them.
            if (cardList.Count > 0 && count - cardList.Count <= 4 && count - cardList.Count > 0)
            {
                foreach (OfflineCard offlineCard in cardList)
                {
                    sortedCards.Remove(offlineCard);
                }
                bool onlyDeuces = true;
                foreach (OfflineCard card in sortedCards)
                {
                    if (card.getRank() != OfflineBaseCard.DEUCE)
                    {
                        onlyDeuces = false;
                    }
                }
                if (onlyDeuces && (cardList == null || cardList.Count == 0))
                {
                    UnityEngine.Debug.Log("---------------------phai danh 2 thoi -------------- " + (evalueResult == null));
                    if (evalueResult == null)
                    {
                        return (sortedCards);
                    }
                    switch (evalueResult.getHandValueType())
                    {
                        case HandValueType.HIGH_CARD:
                            return (highCardExecute(sortedCards, evalueResult.getSimpleCards(), aggression, oldPlayer, actor));
                        case HandValueType.ONE_PAIR:
                            return (onePairExecute(sortedCards, evalueResult.getSimpleCards(), aggression, oldPlayer, actor));
                        case HandValueType.THREE_OF_A_KIND:
                            return (oneThreeOfKindExecute(sortedCards, evalueResult.getSimpleCards(), aggression));
                        case HandValueType.FOUR_OF_A_KIND:
                            return (fourOfKindExecute(sortedCards, evalueResult.getSimpleCards(), aggression, oldPlayer, actor));
                    }
                }
            }
            return (cardList);
        }

        /// <summary>
        /// Answers a single card. It first considers playing a lone deuce. It then strips
        /// combinations to find a loose single that beats simpleCards[0], with different fallbacks
        /// for human and bot opponents.
        /// </summary>
        public static List<OfflineCard> highCardExecute(List<OfflineCard> sortedCards, OfflineSimpleCard[] simpleCards, int aggression, OfflinePlayer oldPlayer, OfflinePlayer actor)
        {

            int count = sortedCards.Count;


            if (aggression >= 150)
            {
                if (simpleCards[0].getRank() == OfflineBaseCard.DEUCE)
                {
                    int cardCount = 0;
                    if (oldPlayer != null)
                    {

                        cardCount = oldPlayer.getCardList().Count;
                    }


                    getHighCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), aggression, cardCount, null);
                }
            }

            OfflineCard offlineCard = null;
            List<OfflineCard> list = new List<OfflineCard>();
            // Splits the hand into its deuces and the rest. offlineCard ends as the last deuce in
            // list order.
            foreach (OfflineCard card in sortedCards)
            {
                if (card.getRank() == OfflineBaseCard.DEUCE)
                {
                    offlineCard = card;
                }
                else
                {
                    list.Add(card);
                }
            }
            if (offlineCard != null)
            {
                EvalueResult eval = HandEvaluator.getEvalueCard(list);
                // A deuce is played alone when the hand is exactly two cards, or when the
                // non-deuces still evaluate to a pair or better. That check compares HandValueType
                // values numerically.
                if (count == 2 || (eval != null && eval.getHandValueType() >= HandValueType.ONE_PAIR))
                {
                    // The deuce must outrank the target by rank, or tie on rank with a higher
                    // suit.
                    if (offlineCard.getRank() > simpleCards[0].getRank() || (offlineCard.getRank() == simpleCards[0].getRank() && offlineCard.getSuit() > simpleCards[0].getSuit()))
                    {
                        list.Clear();
                        list.Add(offlineCard);
                        return (list);
                    }
                }
            }
            // Keeps the full hand from before the removals below, for the fallback against a
            // human.
            List<OfflineCard> copyList = new List<OfflineCard>(sortedCards);
            List<OfflineCard> onOfKind = getOnOfKind(sortedCards, -1, -1, 4, aggression, false);
            List<OfflineCard> straightPairs = findStraightTwoPair(sortedCards, -1, -1, 3, aggression);
            // Against a single deuce, a quad or a run of three pairs is played before any single.
            if (simpleCards[0].getRank() == OfflineBaseCard.DEUCE)
            {
                if (onOfKind.Count > 0)
                {
                    return (onOfKind);
                }
                if (straightPairs.Count > 0)
                {
                    return (straightPairs);
                }
            }
            // A quad is removed from the search unless hasCardRank finds a deuce in it; in that
            // case its cards stay available as singles.
            if (!hasCardRank(onOfKind, OfflineBaseCard.DEUCE))
            {
                foreach (OfflineCard card in onOfKind)
                {
                    sortedCards.Remove(card);
                }
            }
            // Runs of three pairs, straights, triples and pairs are removed in that order. Each
            // search runs on what the earlier removals left, so only loose cards reach
            // getHighCard.
            foreach (OfflineCard card in findStraightTwoPair(sortedCards, -1, -1, 3, aggression))
            {
                sortedCards.Remove(card);
            }
            List<List<OfflineCard>> straights = randomStraight(sortedCards);
            if (straights.Count > 0)
            {
                foreach (List<OfflineCard> straight in straights)
                {
                    foreach (OfflineCard card in straight)
                    {
                        sortedCards.Remove(card);
                    }
                }
            }
            List<OfflineCard> onOfKind2 = getOnOfKind(sortedCards, -1, -1, 3, aggression, false);
            if (onOfKind2.Count > 0)
            {
                foreach (OfflineCard card in onOfKind2)
                {
                    sortedCards.Remove(card);
                }
            }
            List<OfflineCard> onOfKind3 = getOnOfKind(sortedCards, -1, -1, 2, aggression, false);
            if (onOfKind3.Count > 0)
            {
                foreach (OfflineCard card in onOfKind3)
                {
                    sortedCards.Remove(card);
                }
            }
            // The previous player's card count is passed to getHighCard. It is 0 when there is no
            // previous player.
            int cardCount2 = 0;
            if (oldPlayer != null)
            {

                cardCount2 = oldPlayer.getCardList().Count;
            }


            List<OfflineCard> answer = getHighCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), aggression, cardCount2, actor);

            // Against a human, an empty answer from the loose cards is retried on the full copied
            // hand, so combinations may be broken to beat the card.
            if (oldPlayer != null && !oldPlayer.isBot)
            {
                if (answer.Count == 0)
                {

                    return getHighCard(copyList, simpleCards[0].getRank(), simpleCards[0].getSuit(), aggression, cardCount2, actor);
                }

                return answer;

            }


            if (answer.Count >= 1)
            {
                // The first answer is kept so that a later empty result can fall back to it.
                OfflineCard lowestAnswer = answer[0];



                answer = getHighCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), aggression, cardCount2, actor);
                // When the lowest answer only matches the table rank and that rank is above a
                // queen, the bot passes 40% of the time to save a high card.
                if (answer.Count > 0 && simpleCards[0].getRank() == answer[0].getRank())
                {
                    if (answer[0].getRank() > OfflineBaseCard.QUEEN)
                    {
                        float ra = UnityEngine.Random.value;
                        if (ra < 0.4f)
                        {

                            return (new List<OfflineCard>());
                        }
                    }
                }

                // Example: if the second call finds nothing, the single card from the first call
                // is played.
                if (answer.Count == 0)
                {

                    answer.Add(lowestAnswer);
                }

            }
            return (answer);
        }

        /// <summary>
        /// Answers a pair. Against a pair of deuces it tries a full four-pair run, then a quad.
        /// Otherwise executePairCard looks for a higher pair, taking the rank from the first simple
        /// card and the suit from the second.
        /// </summary>
        public static List<OfflineCard> onePairExecute(List<OfflineCard> sortedCards, OfflineSimpleCard[] simpleCards, int aggression, OfflinePlayer oldPlayer, OfflinePlayer actor)
        {
            int count = sortedCards.Count;
            if (simpleCards[0].getRank() == OfflineBaseCard.DEUCE)
            {
                List<OfflineCard> list = findStraightTwoPair(sortedCards, -1, -1, 4, aggression);
                if (list.Count == 8)
                {
                    return (list);
                }
                List<OfflineCard> onOfKind = getOnOfKind(sortedCards, -1, -1, 4, aggression, false);
                if (onOfKind.Count > 0)
                {
                    return (onOfKind);
                }
            }
            return (executePairCard(sortedCards, simpleCards[0].getRank(), simpleCards[1].getSuit(), 2, aggression));
        }

        /// <summary>
        /// Answers a triple through executePairCard with total 3. That call sets aside four-pair
        /// runs, quads and three-pair runs before the search.
        /// </summary>
        public static List<OfflineCard> oneThreeOfKindExecute(List<OfflineCard> sortedCards, OfflineSimpleCard[] simpleCards, int aggression)
        {
            return (executePairCard(sortedCards, simpleCards[0].getRank(), simpleCards[0].getSuit(), 3, aggression));
        }





        /// <summary>
        /// Chooses a lead that favours combinations, tried from largest down: four-pair runs,
        /// quads, three-pair runs, straights, triples, pairs, then a single. When one of the first
        /// three is not led, it is removed before the next search. Straights, triples and pairs are
        /// never removed, so their cards can still be chosen as the single.
        /// </summary>
        public static List<OfflineCard> RandomMoreCards(List<OfflineCard> sortedCards, int aggression, OfflinePlayer actor)
        {
            int count = sortedCards.Count;
            List<OfflineCard> list = new List<OfflineCard>();


            if (count >= 1)
            {
                // First card of the hand. It is led when every card went into the removed
                // combinations.
                OfflineCard offlineCard = sortedCards[0];
                List<OfflineCard> fourPairs = findStraightTwoPair(sortedCards, -1, -1, 4, aggression);
                if (fourPairs.Count > 0)
                {
                    // sortedCards.Count here is still the full hand size, the same as count.
                    if (sortedCards.Count < 10)
                    {
                        return (fourPairs);
                    }
                }

                foreach (OfflineCard card in fourPairs)
                {
                    sortedCards.Remove(card);
                }
                List<OfflineCard> onOfKind = getOnOfKind(sortedCards, -1, -1, 4, aggression, false);

                // A quad is led when aggression is at least 150 or the hand has fewer than six
                // cards; otherwise it is removed just below.
                if (aggression >= 150 || count < 6)
                {
                    if (onOfKind.Count > 0)
                    {
                        return (onOfKind);
                    }
                }
                foreach (OfflineCard card in onOfKind)
                {
                    sortedCards.Remove(card);
                }
                List<OfflineCard> threePairs = findStraightTwoPair(sortedCards, -1, -1, 3, aggression);
                if (threePairs.Count > 0)
                {
                    // Unlike the four-pair check, this counts the cards left after the removals.
                    // Example: a 13-card hand with a quad removed has 9 left, so its three-pair
                    // run is not led, while a 7-card hand would lead it.
                    if (sortedCards.Count < 8)
                    {
                        return (threePairs);
                    }
                }

                foreach (OfflineCard card in threePairs)
                {
                    sortedCards.Remove(card);
                }
                List<List<OfflineCard>> straights = randomStraight(sortedCards);
                if (straights.Count > 0)
                {
                    // With 10 or fewer remaining cards the first straight found is led. Otherwise
                    // only a straight starting below a nine is led.
                    if (sortedCards.Count <= 10)
                    {
                        return (straights[0]);
                    }

                    foreach (List<OfflineCard> straight in straights)
                    {
                        if (straight.Count > 0 && straight[0].getRank() < OfflineBaseCard.NINE)
                        {
                            return (straight);
                        }
                    }
                    UnityEngine.Debug.Log("-------------------sanh cao hon 10");
                }


                else
                {
                    UnityEngine.Debug.Log("-------------------chang co sanh nao ca");
                }

                List<OfflineCard> onOfKind3 = getOnOfKind(sortedCards, -1, -1, 3, aggression, false);
                if (onOfKind3.Count > 0)
                {
                    OfflineCard threeSpade = getThreeSpade(onOfKind3);
                    // A triple is led when it holds the card getThreeSpade finds, is below a jack,
                    // or aggression is at least 150.
                    if (threeSpade != null || onOfKind3[0].getRank() < OfflineBaseCard.JACK || aggression >= 150)
                    {
                        return (onOfKind3);
                    }

                }


                // Pairs use a lower cutoff than triples: below a nine rather than below a jack.
                List<OfflineCard> onOfKind4 = getOnOfKind(sortedCards, -1, -1, 2, aggression, false);
                if (onOfKind4.Count > 0)
                {
                    OfflineCard threeSpade = getThreeSpade(onOfKind4);
                    if (threeSpade != null || onOfKind4[0].getRank() < OfflineBaseCard.NINE || aggression >= 150)
                    {
                        return (onOfKind4);
                    }
                }

                // These late-hand fallbacks use count, the original hand size. When a triple
                // exists and fewer than five cards are held, the triple is led unless it is
                // deuces, and the else branch is skipped either way.
                if (onOfKind3.Count > 0 && count < 5)
                {
                    if (onOfKind3[0].getRank() != OfflineBaseCard.DEUCE)
                    {
                        return (onOfKind3);
                    }
                }
                else
                {
                    // onOfKind still holds the quad removed from sortedCards earlier, so that quad
                    // can be led here.
                    if (onOfKind.Count > 0 && count < 6)
                        return (onOfKind);
                    if (onOfKind4.Count > 0 && count < 6)
                    {
                        if (count <= 3)
                            return (onOfKind4);
                        if (count <= 5 && onOfKind4[0].getRank() != OfflineBaseCard.DEUCE)
                            return (onOfKind4);
                    }
                }
                if (sortedCards.Count > 0)
                {
                    list.Clear();
                    int deuceCard = CountDeuce(sortedCards);
                    // Example: remaining cards seven, deuce, deuce hold two deuces and one other
                    // card, so both deuces are led together.
                    if (deuceCard > 1 && sortedCards.Count - deuceCard < 2)
                    {
                        for (int indexDuece = 0; indexDuece < sortedCards.Count; indexDuece++)
                        {
                            if (sortedCards[indexDuece].getRank() == OfflineBaseCard.DEUCE)
                            {
                                list.Add(sortedCards[indexDuece]);
                            }
                        }
                        if (list.Count > 0)
                        {
                            return (list);
                        }
                    }

                    // When checkPlayerNext reports true, the first card in sort order is led.
                    // Otherwise a middle card is led.
                    bool isNext = checkPlayerNext(actor);
                    if (isNext)
                    {
                        list.Add(sortedCards[0]);
                        return (list);
                    }
                    // Example: five cards give index 2. With two cards the second card is taken,
                    // and with one card the only card.
                    int index = sortedCards.Count / 2;
                    if (sortedCards.Count > 2)
                    {


                        list.Add(sortedCards[index]);
                        return (list);
                    }
                    if (sortedCards.Count == 1)
                    {
                        list.Add(sortedCards[0]);
                        return (list);
                    }
                    if (sortedCards.Count == 2)
                    {
                        list.Add(sortedCards[1]);

                    }
                    return (list);


                }
                // Reached only when the removals emptied sortedCards, because every branch inside
                // the block above returns.
                list.Clear();
                list.Add(offlineCard);
            }
            return (list);
        }




        /// <summary>
        /// Opening lead that prefers a loose single: combination cards are stripped and a single is
        /// chosen from what remains. It defers to RandomMoreCards on the full copied hand when one
        /// loose card remains, or when the loose cards excluding rank 12 number at most one.
        /// </summary>
        public static List<OfflineCard> RandomOneCard(List<OfflineCard> sortedCards, int aggression, OfflinePlayer actor)
        {
            int count = sortedCards.Count;
            List<OfflineCard> copyslist = new List<OfflineCard>();


            // The copy preserves the full hand for the RandomMoreCards fallbacks, because
            // sortedCards is mutated below.
            foreach (OfflineCard c in sortedCards)
            {
                copyslist.Add(c);
            }
            List<OfflineCard> minlist = new List<OfflineCard>();
            if (count < 1)
            {


                return (minlist);
            }
            OfflineCard offlineCard = sortedCards[0];

            // Combinations are removed from largest to smallest, each search running on what the
            // earlier removals left. Unlike RandomMoreCards, straights, triples and pairs are
            // removed too, so only loose cards remain.
            foreach (OfflineCard c in findStraightTwoPair(sortedCards, -1, -1, 4, aggression))
            {
                sortedCards.Remove(c);
            }

            foreach (OfflineCard c in getOnOfKind(sortedCards, -1, -1, 4, aggression, false))
            {
                sortedCards.Remove(c);
            }

            foreach (OfflineCard c in findStraightTwoPair(sortedCards, -1, -1, 3, aggression))
            {
                sortedCards.Remove(c);
            }

            List<List<OfflineCard>> straights = randomStraight(sortedCards);
            if (straights.Count > 0)
            {
                foreach (List<OfflineCard> straight in straights)
                {
                    foreach (OfflineCard c in straight)
                    {
                        sortedCards.Remove(c);
                    }
                }
            }
            List<OfflineCard> threeOfKind = getOnOfKind(sortedCards, -1, -1, 3, aggression, false);
            if (threeOfKind.Count > 0)
            {
                foreach (OfflineCard c in threeOfKind)
                {
                    sortedCards.Remove(c);
                }
            }
            List<OfflineCard> pairs = getOnOfKind(sortedCards, -1, -1, 2, aggression, false);
            if (pairs.Count > 0)
            {
                foreach (OfflineCard c in pairs)
                {
                    sortedCards.Remove(c);
                }
            }


            if (sortedCards.Count > 0)
            {
                minlist.Clear();

                // The single is chosen as in RandomMoreCards: the first card when checkPlayerNext
                // is true, else the middle card, or the second of two.
                if (checkPlayerNext(actor))
                {
                    minlist.Add(sortedCards[0]);
                }

                else
                {

                    int index = sortedCards.Count / 2;
                    if (sortedCards.Count > 2)
                    {
                        minlist.Add(sortedCards[index]);
                    }
                    else
                    {

                        if (sortedCards.Count == 1)
                        {
                            return (RandomMoreCards(copyslist, aggression, actor));
                        }
                        if (sortedCards.Count == 2)
                        {
                            minlist.Add(sortedCards[1]);
                        }
                    }
                }
                // Example: loose cards five, deuce, deuce leave one non-deuce, so the chosen card
                // is discarded and RandomMoreCards decides on the full hand. This holds even when
                // checkPlayerNext made the pick.
                if (sortedCards.Count - CountDeuce(sortedCards) > 1)
                {

                    return (minlist);
                }


            }
            return (RandomMoreCards(copyslist, aggression, actor));
        }
        /// <summary>
        /// Random.value lies between 0 and 1, so about 70% of leads go to RandomOneCard and 30% to
        /// RandomMoreCards. Both of them change sortedCards.
        /// </summary>
        public static List<OfflineCard> randomHighCard(List<OfflineCard> sortedCards, int aggression, OfflinePlayer actor)
        {
            float rd = UnityEngine.Random.value;
            if (rd > 0.3f)
            {

                return RandomOneCard(sortedCards, aggression, actor);
            }
            else
            {
                return RandomMoreCards(sortedCards, aggression, actor);
            }

        }
        /// <summary>
        /// Beats a run of pairs. A run of four pairs (eight cards) is tried first. Against six
        /// cards, four of a kind is tried next. Then a higher run of three pairs is tried.
        /// </summary>
        public static List<OfflineCard> straightTwoPairExecute(List<OfflineCard> sortedCards, OfflineSimpleCard[] simpleCards, int aggression, OfflinePlayer actor, OfflinePlayer oldPlayer)
        {
            int num = sortedCards.Count;
            int countTarget = simpleCards.Length;
            // The last simple card sets the bound for both run searches below.
            OfflineSimpleCard topCard = simpleCards[simpleCards.Length - 1];
            int rank = topCard.getRank();
            List<OfflineCard> list = findStraightTwoPair(sortedCards, rank, topCard.getSuit(), 4, aggression);
            if (list.Count == 8)
            {
                return (list);
            }
            // An eight-card target with no eight-card answer returns list as found, with no
            // further attempt. A six-card target may be beaten by any quad, which is searched with
            // no bound.
            switch (countTarget)
            {
                case 8:
                    {
                        return (list);
                    }
                case 6:
                    {
                        List<OfflineCard> onOfKind = getOnOfKind(sortedCards, -1, -1, 4, aggression, false);
                        if (onOfKind.Count > 0)
                        {
                            return (onOfKind);
                        }
                        break;
                    }
            }
            // Every other case, including a six-card target with no quad, looks for a three-pair
            // run above the top card. An empty list comes back when none is found.
            List<OfflineCard> threePairs = findStraightTwoPair(sortedCards, rank, topCard.getSuit(), 3, aggression);
            if (threePairs.Count > 0)
            {
                return (threePairs);
            }
            return (new List<OfflineCard>());
        }
    }
}
