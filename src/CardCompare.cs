using System.Collections.Generic;
using SouthernPoker;

public class CardCompare : IComparer<OfflineCard>
{

	/// <summary>
	/// Orders ascending by rank, and by suit only when ranks are equal.
	/// </summary>
	public int Compare(OfflineCard pa, OfflineCard pb)
	{
		int i = ( pa.getRank() - pb.getRank() );
		if( i != 0)
		{
			return i;
		}
		return pa.getSuit() - pb.getSuit();
	}

	/// <summary>
	/// Each card takes its place in the sorted order among its grid's children.
	/// </summary>
	public static void addIdPosition(List<OfflineCard> sortedCards)
	{
		for (int i = 0; i < sortedCards.Count; i++)
		{
			sortedCards[i].transform.SetSiblingIndex(i);
		}
	}
}
