/*
 * Models a playing card both as a rank and suit value and as an NGUI object with front and back
 * sprites and a 2D collider for input. init(Transform, int, int) sets the value, names the front
 * sprite from the suit and rank symbol tables and stores the pot that reset and goToPot parent the
 * card to, so it must run before either. A press toggles selection: the card is raised by
 * MainMenu.cardPushDistance and added to the OfflineTable play, and a second press lowers it and
 * removes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SouthernPoker
{/**
  * This class represents a playing card.
  *
  * The card has a rank (value) and a suit.
  * <ul>
  * <li>Rank: ACE, deuce, 3 .. 10, JACK, QUEEN or KING</li>
  * <li>Suit: SPADES, DIAMONDS, HEARTS, CLUBS</li>
  * </ul>
  * <p/>
  * This has been modified to work with Unity's UI and Gameboard/Card.
  */
	
	public class OfflineCard : OfflineBaseCard {
		
		/// <summary>
		/// The y reached by the last pushOn; pushOff subtracts the push distance to return to the y
		/// held before the push.
		/// </summary>
		private float currentYpos;
		private Transform parentPot;
		private bool selected;
		/// <summary>
		/// The player that pushStart deals this card into.
		/// </summary>
		private OfflinePlayer current;
		[SerializeField]
		private UISprite
				back;
		[SerializeField]
		private UISprite
				front;
		
		/// <summary>
		/// Takes rank first, but init takes suit first.
		/// </summary>
		public OfflineCard (int rank, int suit)
		{
			init (suit, rank);
		}
		
		/// <summary>
		/// Sets the world rotation of both sprites about their bottom edge to angle * index +
		/// offset degrees, which fans a hand; for example, angle 5, index 2 and offset -10 gives 0.
		/// </summary>
		public void calcCurve (float index, float angle, float offset)
		{
			this.front.pivot = UIWidget.Pivot.Bottom;
			this.back.pivot = UIWidget.Pivot.Bottom;
			this.front.transform.eulerAngles = new Vector3 (0, 0, ((angle * index) + offset));
			this.back.transform.eulerAngles = new Vector3 (0, 0, ((angle * index) + offset));
		}
		
		public void colorTint (Color color)
		{
			this.front.color = color;
			this.back.color = color;
		}
		
		/// <summary>
		/// Greyed while covered.
		/// </summary>
		public void displayCover (bool cover)
		{
			this.colorTint (cover ? Color.gray : Color.white);
		}

		public void enableButton (bool enable)
		{
			// A missing BoxCollider2D makes GetComponent return null, and the failure is logged
			// with the sprite name.
			try {
				transform.GetComponent<BoxCollider2D> ().enabled = enable;
			} catch (Exception) {
				UnityEngine.Debug.LogError (front.spriteName+": "+enable);
			}
		}
		
		public bool getSelected ()
		{
			return this.selected;
		}
		
		
		/// <summary>
		/// Disables input, reparents to the pot, then resets pose and rotation there. parentPot must
		/// have been set by init(Transform, int, int).
		/// </summary>
		public void goToPot (AudioClip goToPotClip)
		{
			NGUITools.PlaySound (goToPotClip);
			enableButton (false);
			this.transform.parent = parentPot;
			this.transform.localScale = Vector3.one; 
			this.transform.localPosition = Vector3.zero;
			this.front.pivot = UIWidget.Pivot.Bottom;
			this.back.pivot = UIWidget.Pivot.Bottom;
			this.front.transform.eulerAngles = new Vector3 (0, 0, 0);
			this.back.transform.eulerAngles = new Vector3 (0, 0, 0);
		}
		
		/// <summary>
		/// When run as a coroutine, reparents the card to the pot after a 0.1 second wait.
		/// </summary>
		private IEnumerator gotoPotS ()
		{
			yield return new WaitForSeconds (0.1f);
			transform.parent = parentPot;
		}
		
		public void init (Transform parentPot, int suit, int rank)
		{
			init (suit, rank);
			// The sprite name is the suit symbol, an underscore, then the rank symbol.
			front.spriteName = OfflineBaseCard.SUIT_TEXTURE_SYMBOLS [suit] + "_" + OfflineBaseCard.RANK_TEXTURE_SYMBOLS [rank];
			this.parentPot = parentPot;
			reset ();
		}
		
		/// <summary>
		/// NGUI also calls this on release with false, which is ignored, so each press flips the
		/// selection once.
		/// </summary>
		private void OnPress (bool isPressed)
		{
			if (isPressed && this.selected == false) {
				this.pushOn ();
				OfflineTable.getInstance().addCardToPlay (this);
			} else if (isPressed && this.selected == true) {
				this.pushOff ();
				OfflineTable.getInstance().removeCardToPlay (this);
			}
		}
		
		public void pushOff ()
		{		
			Vector3 localPos = this.transform.localPosition;
			Vector3 vec = new Vector3 (localPos.x, this.currentYpos - MainMenu.cardPushDistance (), this.transform.localPosition.z);
			TweenPosition.Begin (this.gameObject, 0.1f, vec);
			this.setSelected (false);
		}
		
		public void pushOn ()
		{
			Vector3 localPos = this.transform.localPosition;
			// The raised y is stored so that pushOff can come back from it.
			Vector3 vec = new Vector3 (localPos.x, this.transform.localPosition.y + MainMenu.cardPushDistance (), this.transform.localPosition.z);
			this.currentYpos = vec.y;
			TweenPosition.Begin (this.gameObject, 0.1f, vec);
			this.setSelected (true);
		}
		
		/// <summary>
		/// Goes into the hand of the player set by setCurrent.
		/// </summary>
		public void pushStart ()
		{
			this.current.DealCard (this);
		}

		/// <summary>
		/// Leaves the card active, white, face down, not clickable, and at the pot's origin with no
		/// rotation.
		/// </summary>
		public void reset ()
		{		
			this.colorTint (Color.white);
			this.gameObject.SetActive (true);
			this.showCard (false);
			this.enableButton (false);
			this.transform.parent = parentPot;
			this.transform.localScale = Vector3.one;
			this.transform.localPosition = Vector3.zero;
			this.front.pivot = UIWidget.Pivot.Bottom;
			this.back.pivot = UIWidget.Pivot.Bottom;
			this.front.transform.eulerAngles = new Vector3 (0, 0, 0);
			this.back.transform.eulerAngles = new Vector3 (0, 0, 0);
		}
		
		public void setCurrent (OfflinePlayer player)
		{
			this.current = player;
		}

		public void setDepth (int depth)
		{
			this.front.depth = depth;
			this.back.depth = depth;
		}
		
		public void setSelected (bool selected)
		{
			this.selected = selected;
		}
		
		public void setZ (float angle)
		{
			// Sets local rotation, while calcCurve and goToPot set world rotation.
			front.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, angle));
			back.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, angle));
		}
		
		public void showCard (bool show)
		{
			// In debug mode every card is drawn face up.
			if(SPConstant.DEBUG){
				show = true;
			}
			
			// Exactly one of the two sprites is active at a time.
			this.front.gameObject.SetActive (show);
			this.back.gameObject.SetActive (!show);
			this.transform.localScale = Vector3.one;
		}
	}
}
