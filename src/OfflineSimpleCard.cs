/*
 * Holds a card as a rank index and a suit index. toCacheString writes these as two symbols, the
 * string constructor reads those back, and parser reads a comma-separated list of them.
 */
using System;
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;

[Serializable]
public struct OfflineSimpleCard
{
	[SerializeField]
	private int rank;

	[SerializeField]
	private int suit;

    public OfflineSimpleCard(string str)
    {
        // The first character is the rank symbol and the second the suit symbol; a string shorter
        // than two characters throws.
        char c = str[0];
        this.rank = OfflineBaseCard.GetRankBySymbol(c.ToString().Trim());
        c = str[1];
        this.suit = OfflineBaseCard.GetSuitBySymbol(c.ToString().Trim());
    }
    public OfflineSimpleCard(int rank, int suit)
    {
        this.suit = suit;
        this.rank = rank;
    }

    public static List<OfflineSimpleCard> parser(string str)
	{
		List<OfflineSimpleCard> list = new List<OfflineSimpleCard>();
		// A null or empty string gives an empty list.
		if (!string.IsNullOrEmpty(str))
		{
			string[] array = str.Split(',');
			for (int i = 0; i < array.Length; i++)
			{
				list.Add(new OfflineSimpleCard(array[i].Trim()));
			}
		}
		return list;
	}

    public string toCacheString()
    {
        return OfflineBaseCard.RANK_SYMBOLS[this.rank] + OfflineBaseCard.SUIT_SYMBOLS[this.suit];
    }

    public int getSuit()
    {
        return this.suit;
    }

    public int getRank()
    {
        return this.rank;
    }
}
