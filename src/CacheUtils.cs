/*
 * Stores an offline card game's state in Unity PlayerPrefs and restores it. save writes the score
 * and nickname of each named player, the hands of players still in the turn as one delimited
 * string, the last played combination, the actor's nickname and position, and the focused player's
 * nickname. getPlayer later rebuilds those hands by dealing the matching cards from a reset deck
 * onto the same player slots. Games-played and games-won counters are kept here too. save and
 * getPlayer log exceptions instead of throwing them.
 */
using System;
using SouthernPoker;
using UnityEngine;
using System.Collections.Generic;

public class CacheUtils
{
	private const string ACTOR_NAME = "p1-actor-name";
	private const string EVALUE = "p1-evalue";
	private const string PLAYER = "p1-info";
	private const string PLAYER_FOCUS_NAME = "p1-focus-name";
	private const string POSITION = "p1-pos";
	private const string TOTAL_PLAYED = "p1-played";
	private const string TOTAL_WON = "p1-won";

	public static void Delete()
	{
		PlayerPrefs.DeleteKey(EVALUE);
		PlayerPrefs.DeleteKey(PLAYER);
		PlayerPrefs.DeleteKey(ACTOR_NAME);
	}

	public static void deleteScore(OfflinePlayer[] list)
	{
		if (list != null && list.Length >= 1) {
			Debug.Log ("Delete cache");
			foreach (OfflinePlayer offlinePlayer in list) {
				if (!string.IsNullOrEmpty (offlinePlayer.name)) {
					PlayerPrefs.DeleteKey (offlinePlayer.name);
				}
			}
		}
	}

	public static string getActorName()
	{
		return PlayerPrefs.GetString(ACTOR_NAME);
	}

	public static int getActorPosition()
	{
		return PlayerPrefs.GetInt(POSITION, 0);
	}

	public static int getEvalue()
	{
		return PlayerPrefs.GetInt("EVALUE", 0);
	}

	public static EvalueResult getEvalueResult()
	{
		// The cached text is parsed by the EvalueResult constructor; an empty string means no
		// combination was cached.
		String str = PlayerPrefs.GetString (EVALUE);
		if (string.IsNullOrEmpty (str)) {
			Debug.Log ("------ EvalueResult from cache is null------ ");
			return null;
		}
		EvalueResult evalueResult = new EvalueResult (str);
		Debug.Log ("EvalueResult from cache: " + evalueResult.getHandValueType () + " | cards: " + evalueResult.getSimpleCards ().Length);
		return evalueResult;
	}

	public static string getHasFocusPlayerName()
	{
		return PlayerPrefs.GetString(PLAYER_FOCUS_NAME);
	}

	public static int getPlayed()
	{
		return PlayerPrefs.GetInt(TOTAL_PLAYED, 0);
	}

	public static List<OfflinePlayer> getPlayer(OfflinePlayer[] activePlayer, OfflineDeck deck)
	{
		List<OfflinePlayer> list = new List<OfflinePlayer>();
		try
		{
			string playerPref = PlayerPrefs.GetString(PLAYER);
			if (string.IsNullOrEmpty(playerPref))
			{
				return list;
			}
			Debug.Log("Cache: " + playerPref);
			// Records are separated by '@'; each is "slot,nickname,passTurn,cards", with cards
			// joined by '-'.
			string[] playerPrefs = playerPref.Split('@');
			// The deck is reset first so that every cached card can be dealt again by its exact
			// rank and suit.
			deck.reset();
			for (int i = 0; i < playerPrefs.Length; i++)
			{
				string[] infos = playerPrefs[i].Trim().Split(',');
				// The slot is the index into activePlayer that save recorded from its loop over
				// actives.
				int index = int.Parse(infos[0].Trim());
				OfflinePlayer offlinePlayer = activePlayer[index];
				string nickName = infos[1].Trim();
				offlinePlayer.setNickName(nickName);
				offlinePlayer.IsPassTurn = bool.Parse(infos[2].Trim());
				string[] cards = infos[3].Trim().Split('-');
				Debug.Log("deal from cache - " + nickName + " | player.score: " + offlinePlayer.score);
				for (int j = 0; j < cards.Length; j++)
				{
					// Each card token is read as two characters, a rank symbol followed by a suit
					// symbol.
					char rank = cards[j][0];
					char suit = cards[j][1];
					offlinePlayer.AddCard(deck.deal(OfflineBaseCard.GetRankBySymbol(rank.ToString()), OfflineBaseCard.GetSuitBySymbol(suit.ToString())));
				}
				offlinePlayer.lockCards(true);
				list.Add(offlinePlayer);
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		return list;
	}

	private static string getPlayerInfo(OfflinePlayer p, int i)
	{
		string str = i + "," + p.getNickName() + "," + p.IsPassTurn;
		string cString = string.Empty;
		foreach (OfflineCard card in p.getCardList())
		{
			cString = cString + card.toCacheString() + "-";
		}
		// Removes the trailing '-'; a player with no cards gets an empty cards field, e.g.
		// "1,nick,True,".
		if (cString.Length > 1)
		{
			return str + "," + cString.Substring(0, cString.Length - 1);
		}
		return str + "," + cString;
	}

	public static int getWon()
	{
		return PlayerPrefs.GetInt(TOTAL_WON, 0);
	}

	/// <summary>
	/// The cache counts as present once at least one game has been played.
	/// </summary>
	public static bool hasCache()
	{
		return PlayerPrefs.GetInt(TOTAL_PLAYED, 0) > 0;
	}

	public static void plusTotalPlayed()
	{
		PlayerPrefs.SetInt(TOTAL_PLAYED, PlayerPrefs.GetInt(TOTAL_PLAYED, 0) + 1);
	}

	public static void plusTotalWon()
	{
		PlayerPrefs.SetInt(TOTAL_WON, PlayerPrefs.GetInt(TOTAL_WON, 0) + 1);
	}

	public static void save(OfflinePlayer[] actives, List<OfflinePlayer> hasTurnPlayers, OfflinePlayer actor, EvalueResult evalue, int actorPositon, OfflinePlayer hasFocusPlayer)
	{
		try
		{
			string str = string.Empty;
			int value = 0;
			if (actor == null)
			{
				// Falls back to the first player who still has a turn; an empty list throws into
				// the catch.
				actor = hasTurnPlayers[0];
			}
			for (int i = 0; i < actives.Length; i++)
			{
				OfflinePlayer offlinePlayer = actives[i];
				if (!string.IsNullOrEmpty(offlinePlayer.name))
				{
					PlayerPrefs.SetInt(offlinePlayer.name, offlinePlayer.score);
					PlayerPrefs.SetString(offlinePlayer.name + "nick", offlinePlayer.getNickName());
				}
				if (evalue != null)
				{
					// Cards of the last played combination are removed from each active player
					// before the hands are serialized.
					offlinePlayer.removeCard(evalue.getSimpleCards());
				}
				if (hasTurnPlayers.Contains(offlinePlayer))
				{
					str = str + getPlayerInfo(offlinePlayer, i) + "@";
				}
				if (actor == offlinePlayer)
				{
					value = i;
				}
			}
			if (evalue != null)
			{
				PlayerPrefs.SetString(EVALUE, evalue.toCacheString());
			}
			else
			{
				Debug.Log("EvalueResult is null for caching");
			}
			if (hasFocusPlayer != null)
			{
				PlayerPrefs.SetString(PLAYER_FOCUS_NAME, hasFocusPlayer.getNickName());
			}
			PlayerPrefs.SetInt(POSITION, actorPositon);
			PlayerPrefs.SetString(ACTOR_NAME, actor.getNickName());
			// Drops the trailing '@'. If no active player had a turn, str is empty, Substring
			// throws, and the catch logs it, so PLAYER keeps its old value while the earlier keys
			// are already written.
			PlayerPrefs.SetString(PLAYER, str.Substring(0, str.Length - 1));
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
	}

	public static void saveScore(OfflinePlayer[] list)
	{
		if (list != null && list.Length >= 1) {
			foreach (OfflinePlayer offlinePlayer in list) {
				if (!string.IsNullOrEmpty (offlinePlayer.name)) {
					PlayerPrefs.SetInt (offlinePlayer.name, offlinePlayer.score);
				}
			}
		}
	}
}
