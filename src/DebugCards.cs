/*
 * Deals fixed test hands from an OfflineDeck and, when userServer is set, starts the table's game
 * as soon as this component starts. Each dealListN hands one SPConstant card list to dealList,
 * which asks the deck for every rank and suit in turn and logs, then skips, any card the deck
 * returns null for.
 */
using UnityEngine;
using System.Collections.Generic;
using SouthernPoker;


public class DebugCards : MonoBehaviour
{
    public OfflineTable table;
    public bool userServer = false;

    /// <summary>
    /// The result keeps the order of cardList, but a card the deck cannot deal is left out, so the
    /// list can be shorter than cardList.
    /// </summary>
    private List<OfflineCard> dealList(OfflineDeck deck, List<OfflineSimpleCard> cardList, string message)
    {
        List<OfflineCard> result = new List<OfflineCard>();
        foreach (var c in cardList)
        {
            int rank = c.getRank();
            OfflineCard temp = deck.deal(rank, c.getSuit());
            if (temp == null)
            {
                Debug.LogError(message + " error: " + c.getRank() + " | " + c.getSuit());
                continue;
            }
            result.Add(temp);
        }
        return result;
    }

    public List<OfflineCard> dealList1(OfflineDeck deck)
    {
        return dealList(deck, SPConstant.cardList1, "Deal card test 1");
    }
    public List<OfflineCard> dealList2(OfflineDeck deck)
    {
        return dealList(deck, SPConstant.cardList2, "Deal card test 2");
    }
    public List<OfflineCard> dealList3(OfflineDeck deck)
    {
        return dealList(deck, SPConstant.cardList3, "Deal card test 3");
    }
    public List<OfflineCard> dealList4(OfflineDeck deck)
    {
        return dealList(deck, SPConstant.cardList4, "Deal card test 4");
    }

    private void Start()
    {
        if (userServer)
        {
            // The coroutine is started on the table, so Unity ties its lifetime to the table's
            // MonoBehaviour rather than to this one.
            table.StartCoroutine(table.GameStart(false));
        }
    }

}
