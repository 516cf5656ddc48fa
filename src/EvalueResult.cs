/*
 * Holds a hand's value type and its cards as rank and suit pairs, built either from a live card
 * list or from a cached text form, and toCacheString writes that text form back out. The text is
 * the type number, a comma, then cards of a rank symbol followed by a suit symbol, joined by '-'.
 */
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;

public class EvalueResult
{
    private int handValueType;
    private OfflineSimpleCard[] simpleCards;

    /// <summary>
    /// Expects at least two comma-separated parts and card tokens of two or more characters; only
    /// the first two characters of each token are read.
    /// </summary>
    public EvalueResult(string data)
    {
        string[] strData = data.Trim().Split(',');

        handValueType = int.Parse(strData[0].Trim());

        string[] strCardTypes = strData[1].Trim().Split('-');

        simpleCards = new OfflineSimpleCard[strCardTypes.Length];
        for (int i = 0; i < strCardTypes.Length; i++)
        {
            string c = strCardTypes[i];
            char r = c[0];
            char s = c[1];
            simpleCards[i] = new OfflineSimpleCard(OfflineBaseCard.GetRankBySymbol(r.ToString()),OfflineBaseCard.GetSuitBySymbol(s.ToString()));
        }
    }

    public EvalueResult(int handValueType, List<OfflineCard> cardList)
    {
        this.handValueType = handValueType;
        simpleCards = new OfflineSimpleCard[cardList.Count];
        for (int i = 0; i < simpleCards.Length; i++)
        {
            OfflineCard card = cardList[i];
            simpleCards[i] = new OfflineSimpleCard(card.getRank(), card.getSuit());
        }
    }

    public int getHandValueType()
    {
        return handValueType;
    }

    public OfflineSimpleCard[] getSimpleCards()
    {
        return simpleCards;
    }

    /// <summary>
    /// Mirrors the string constructor, and expects at least one card, since the trailing '-' is cut
    /// off with Substring.
    /// </summary>
    public string toCacheString()
    {
        string result = handValueType + ",";
        string tmp = string.Empty;
        foreach (var c in simpleCards)
        {
            tmp = tmp + c.toCacheString() + "-";
        }
        return result + tmp.Substring(0, tmp.Length - 1);
    }
}
