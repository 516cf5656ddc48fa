using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

namespace SouthernPoker
{
	public class OfflineDeck
	{
		public const int NO_OF_CARDS = 52;
		private OfflineCard[] cards = new OfflineCard[OfflineDeck.NO_OF_CARDS];
		private int nextCardIndex;
		private System.Random random = new System.Random ();
		
		/**
	     * Creates a new deck
	     *
	     * @param table the table that holds the card prefab and the pot
	     */
		public OfflineDeck (OfflineTable table)
		{
			int index = 0;
			// Builds the deck in order: suits 3 to 0, ranks 12 to 0. One card object is made per
			// deck and reused across rounds through reset.
			for (int suit = OfflineBaseCard.HEARTS ; suit >= 0 ; suit--) {
				for (int rank = OfflineBaseCard.DEUCE ; rank >= 0 ; rank--) {
					OfflineCard card = (OfflineCard)MonoBehaviour.Instantiate (table.CardPref, Vector3.zero, Quaternion.identity);
					card.init (table.potObject.transform, suit, rank);
					this.cards [index++] = card;
				}
			}
		}
		
		/**
		 * Deals one card.
		 *
		 * @return a card
		 */
		public OfflineCard deal ()
		{
			// nextCardIndex points past the dealt cards; cards before it are already dealt.
			if (this.nextCardIndex >= OfflineDeck.NO_OF_CARDS) {
				throw new InvalidOperationException ("No cards left in deck");
			}
			return this.cards [this.nextCardIndex++];
		}
		
		/**
	     * Deals multiple cards at once.
	     *
	     * @param noOfCards the number of cards to deal
	     * @return a list of cards
	     */
		public List<OfflineCard> deal (int noOfCards)
		{
			if (noOfCards < 1) {
				throw new InvalidOperationException ("noOfCards < 1");
			}
			if (this.nextCardIndex + noOfCards > OfflineDeck.NO_OF_CARDS) {
				throw new InvalidOperationException ("No cards left in deck");
			}
			List<OfflineCard> cards = new List<OfflineCard> ();
			for (int i = 0; i < noOfCards; i++) {
				cards.Add (this.cards [this.nextCardIndex++]);
			}
			
			return cards;
		}

		/// <summary>
		/// Swaps the requested card into the next dealing slot and deals it. Returns null when that
		/// card was already dealt, without advancing.
		/// </summary>
		public OfflineCard deal(int rank,int suit) {
			if (this.nextCardIndex + 1 > NO_OF_CARDS) {
				throw new InvalidOperationException ("No cards left in deck");
			}

			OfflineCard card = null;
			int key = -1;
			for (int i = this.nextCardIndex; i < NO_OF_CARDS; i++) {
				if (this.cards[i].getRank () == rank && this.cards[i].getSuit () == suit) { 
					key = i;
					break;
				}
			}

			if (key == -1) {
				return card;
			}

			if(key != this.nextCardIndex) {
				OfflineCard tempCard = this.cards [this.nextCardIndex];
				this.cards[this.nextCardIndex] = this.cards [key];
				this.cards[key] = tempCard; 
			}
			return deal ();
		}
		
		/*-------------------------getter/setter-------------------------------*/
		
		public OfflineCard[] getCards ()
		{
			return this.cards;
		}
		
		public int getNextCardIndex ()
		{
			return this.nextCardIndex;
		}
		
		/**
	     * Returns the deck to the state it was in after being shuffled. Results in the same card
	     * combination that was dealt out last time.
	     */
		public void reset ()
		{
			this.nextCardIndex = 0;
		}
		
		public void resetCard ()
		{
			foreach (OfflineCard card in this.cards) {
				card.reset ();
			}
			UnityEngine.Debug.Log ("Deck resetCard() -size: " + cards.Length);
		}
		
		public void setNextCardIndex (int nextCardIndex)
		{
			// Rejects index 51 as well as higher ones, so at least two cards always remain
			// undealt.
			if (nextCardIndex + 1 >= OfflineDeck.NO_OF_CARDS) {
				throw new InvalidOperationException ("No cards left in deck");
			}
			this.nextCardIndex = nextCardIndex;
		}
		
		/**
		 * Shuffles the deck.
		 */
		public void shuffle ()
		{
			// Swaps each slot with itself or a later position, then rewinds dealing to the first
			// card.
			for (int i = 0; i < OfflineDeck.NO_OF_CARDS; i++) {
				int pos = random.Next (i, OfflineDeck.NO_OF_CARDS);
				OfflineCard tmp = this.cards [i];
				this.cards [i] = this.cards [pos];
				this.cards [pos] = tmp;
			}
			this.nextCardIndex = 0;
		}
		
		/*------------------------------public method------------------------------*/
		
		/**
		 * Returns a text representation of the deck.
		 *
		 * @return a text representation of the deck
		 * @see Card#toString()
		 */
		public string toString ()
		{
			StringBuilder stringBuilder = new StringBuilder ();
			foreach (OfflineCard card in this.cards) {
				stringBuilder.Append (card.toString ());
				stringBuilder.Append (' ');
			}
			return stringBuilder.ToString ().Trim ();
		}
	}
}
