/*
 * Deals a preset hand from an OfflineDeck. A comma-separated list of two-character cards, a rank
 * symbol then a suit symbol, is turned into cards through OfflineBaseCard's symbol lookups and
 * deck.deal. The preset list is filled on first use, and one entry is picked at random unless the
 * caller passes its own string.
 */
using System.Collections.Generic;
using SouthernPoker;
using UnityEngine;
public class FakeCards
{

    /// <summary>
    /// Shared by every caller and filled once; MakeListCards appends, so calling it again directly
    /// would add duplicate entries.
    /// </summary>
    private static List<string> cardListAll = new List<string>();


    public static List<OfflineCard> getListCards(OfflineDeck deck, string _str = "")
    {
        if (cardListAll.Count == 0)
        {
            MakeListCards();
        }

        // An entry is drawn even when _str is given. Random.Range with int bounds excludes the
        // upper bound, so the index is always in range.
        string str = cardListAll[Random.Range(0, cardListAll.Count)];

        if (_str != string.Empty)
        {
            str = _str;
        }

        List<OfflineCard> mList = new List<OfflineCard>();

        // Unlike dealList in DebugCards, the result of deck.deal is added without a null check, so
        // the list keeps one slot per token.
        if (!string.IsNullOrEmpty(str))
        {
            string[] arrayStr = str.Split(',');
            for (int i = 0; i < arrayStr.Length; i++)
            {
                char rank = arrayStr[i][0];
                char suit = arrayStr[i][1];
                mList.Add(deck.deal(OfflineBaseCard.GetRankBySymbol(rank.ToString()), OfflineBaseCard.GetSuitBySymbol(suit.ToString())));
            }
        }
        return mList;
    }


    /// <summary>
    /// Each entry holds between three and eight cards.
    /// </summary>
    public static void MakeListCards()
    {
        cardListAll.Add("6c,6s,7h,7s,8h,8s");
        cardListAll.Add("8c,8s,9c,9s,Th,Ts");
        cardListAll.Add("Jc,Js,Qc,Qd,Kh,Ks,Td,Tc");
        cardListAll.Add("Qs,Qh,Qc,Qd,2s");
        cardListAll.Add("Ts,Th,Tc,Td");
        cardListAll.Add("3s,3h,3c,3d");
        cardListAll.Add("As,Ah,Kc,Kd,Ad");
        cardListAll.Add("2s,2h,2c");
        cardListAll.Add("As,Ah,Kc,Kd,2h");
        cardListAll.Add("Qs,Qh,Ac,Ad,Ts,Jh,9c,2d");
        cardListAll.Add("7s,7h,Qc,Qd,6s,6h,2c,2d");
        cardListAll.Add("2s,Ah,Jc,Qd,Ks,3h,3c,3d");
        cardListAll.Add("4s,5h,6c,7d,8s,2h,Ac,Ad");
        cardListAll.Add("7s,8h,9c,Td,Qs,Kh,Ac,Ad");
        cardListAll.Add("5s,5h,6c,6d,6s,Qh,Qc,Ad");
        cardListAll.Add("2s,Ah,Ac,Kd,Ks,Qh,Jc,Td");
        cardListAll.Add("Ks,Kh,2c,2d,As,Ah,9c,9d");
        cardListAll.Add("3s,4h,5c,6d,7s,2h,8c,9d");
        cardListAll.Add("4s,4h,6c,6d,9s,9h,Qc,Qd");
        cardListAll.Add("3s,3h,4c,5d,4s,5h,8c,8d");
        cardListAll.Add("9s,8h,7c,5d,6s,4h,Ac,Ad");
        cardListAll.Add("Ts,Ah,Kc,Qd,Js,8h,8c,7d");
        cardListAll.Add("5s,5h,5c,6d,7s,8h,9c,Td");
        cardListAll.Add("Js,Qh,Kc,Ad,As,Jh,Tc,Td");
        cardListAll.Add("7s,7h,8c,8d,Ts,Th,Ac,Kd");
        cardListAll.Add("6s,5h,7c,2d,8s,Th,9c,Kd");
        cardListAll.Add("Js,Jh,Qc,Qd,As,2h,Ac,8d");
        cardListAll.Add("8s,9h,7c,8d,6s,Qh,Kc,Ad");
        cardListAll.Add("Js,Jh,Jc,Td,6s,Qh,Kc,Ad");
        cardListAll.Add("9s,9h,7c,8d,7s,Qh,Kc,Ad");
        cardListAll.Add("8s,9h,7c,Ad,As,Qh,Kc,Qd");
        cardListAll.Add("9s,9h,9c,Td,6s,Qh,Kc,Ad");


    }
}
