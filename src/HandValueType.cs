/*
 * Seven int constants, 0 through 6, give each hand type its own plain integer code.
 */
using UnityEngine;

public class HandValueType {
	public const int FOUR_OF_A_KIND = 3;
	public const int HIGH_CARD = 0;
	public const int ONE_PAIR = 1;
	public const int TWELVE_CARD_STRAIGHT = 6;
	public const int STRAIGHT = 4;
	public const int STRAIGHT_TWO_PAIR = 5;
	public const int THREE_OF_A_KIND = 2;
}
