/*
 * Holds one playing card as a rank index 0 to 12, ordered from three up to deuce, and a suit index
 * 0 to 3. It converts the card to display, cache and numeric strings, and parses the numeric form
 * back. compareTo orders cards through hashCode, so rank decides first and suit breaks ties.
 */
using UnityEngine;
using SouthernPoker;
using System;

namespace SouthernPoker
{
    public class OfflineBaseCard : MonoBehaviour
    {

        public string nameCard;

        /// <summary>
        /// Indexed by rank and read only by getScore. Ace is "1", and getScore remaps it.
        /// </summary>
        protected static string[]
        RANK_TEXTURE_SYMBOLS = { "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "1", "2" };

        public static string[]
        RANK_SYMBOLS = { "3", "4", "5", "6", "7", "8", "9", "T", "J", "Q", "K", "A", "2" };

        protected static char[]
             SUIT_TEXTURE_SYMBOLS = { 's', 'c', 'd', 'h' };
        //"♠, ♣, ♦, ♥"

        public static char[]
            SUIT_SYMBOLS = {'s', 'c', 'd', 'h' };

        public const string SUIT = "c-suit";
        public const string RANK = "c-rank";

        public const int SPADES = 0;
        public const int CLUBS = 1;
        public const int DIAMONDS = 2;
        public const int HEARTS = 3;

        public const int NO_OF_SUITS = 4;

        public const int THREE = 0;
        public const int FOUR = 1;
        public const int FIVE = 2;
        public const int SIX = 3;
        public const int SEVEN = 4;
        public const int EIGHT = 5;
        public const int NINE = 6;
        public const  int TEN = 7;
        public const  int JACK = 8;
        public const  int QUEEN = 9;
        public const  int KING = 10;
        public const  int ACE = 11;
        public const  int DEUCE = 12;

        public const int NO_OF_RANKS = 13;

        private int rank;
        private int suit;

        /// <summary>
        /// Works because hashCode is rank*4+suit. For example, three of hearts gives 0*4+3=3, which
        /// sorts below four of spades at 1*4+0=4.
        /// </summary>
        public int compareTo(OfflineCard card)
        {
            int othis = this.hashCode();
            int ocard = card.hashCode();
            if (othis < ocard)
                return -1;
            if (othis > ocard)
                return 1;
            return 0;
        }

        /// <summary>
        /// Parses the "rank-suit" form made by toStringNumber. A bad number or a missing part is
        /// caught, and the card stays unchanged. Values are not range-checked, and nameCard is not
        /// refreshed.
        /// </summary>
        public void convertStringNumber(string str)
        {
            string[] strs = str.Split('-');
            int rank1 = rank;
            int suit1 = suit;
            try
            {
                rank1 = int.Parse(strs[0]);
                suit1 = int.Parse(strs[1]);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                return;
            }
            rank = rank1;
            suit = suit1;
        }

        public int getRank()
        {
            return rank;
        }

        /// <summary>
        /// Returns -1 and logs an error when the symbol is unknown.
        /// </summary>
        public static int GetRankBySymbol(string symbol)
        {
            for (int i = 0; i < RANK_SYMBOLS.Length; i++)
            {
                if (RANK_SYMBOLS[i].ToString().Equals(symbol))
                {
                    return i;
                }
            }
            Debug.LogError("not found rank by " + symbol);
            return -1;
        }

        /// <summary>
        /// Maps the rank index through RANK_TEXTURE_SYMBOLS. TEN (index 7) gives 10, KING gives 13,
        /// and DEUCE gives 2, while ACE's "1" becomes 15.
        /// </summary>
        public int getScore()
        {
            string value = RANK_TEXTURE_SYMBOLS[rank];
            if (value.Equals("1"))
                value = "15";
            return int.Parse(value);
        }

        public int getSuit()
        {
            return suit;
        }

        public static int GetSuitBySymbol(string symbol)
        {
            for (int i = 0; i < SUIT_SYMBOLS.Length; i++)
            {
                if (SUIT_SYMBOLS[i].ToString().Equals(symbol))
                {
                    return i;
                }
            }
            Debug.LogError("not found suit by " + symbol);
            return -1;
        }

        public int hashCode()
        {
            return (rank * NO_OF_SUITS + suit);
        }

        /// <summary>
        /// nameCard is set from toString here, so later changes to rank or suit do not update it.
        /// </summary>
        public void init(int suit, int rank)
        {
            this.suit = suit;
            this.rank = rank;
            this.nameCard = this.toString();
        }

        /// <summary>
        /// Has no separator, unlike toString. For example, ten of spades gives "Ts" here and "T-s"
        /// from toString.
        /// </summary>
        public string toCacheString()
        {
            return RANK_SYMBOLS[rank] + SUIT_SYMBOLS[suit];
        }

        public string toString()
        {
            return RANK_SYMBOLS[rank] + "-" + SUIT_SYMBOLS[suit];
        }

        public string toStringNumber()
        {
            return rank + "-" + suit;
        }
    }
}
