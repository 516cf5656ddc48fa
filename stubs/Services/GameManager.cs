// Stand-in for the sign-in and leaderboard service: Authenticate signs a local player in at once,
// PutScore keeps each board's best score while the program runs, ShowLeaderboardUI prints them.
using System;
using System.Collections.Generic;

public class GameManager
{
	private static readonly GameManager instance = new GameManager();
	private readonly SortedDictionary<string, long> best = new SortedDictionary<string, long>();

	public static GameManager Instance { get { return instance; } }

	public bool Authenticating { get; private set; }

	public bool Authenticated { get; private set; }

	/// <summary>How many times the leaderboard was shown.</summary>
	public int shownCount { get; private set; }

	public void Authenticate()
	{
		Authenticated = true;
	}

	public void SignOut()
	{
		Authenticated = false;
	}

	public long GetScore(string board)
	{
		return best.TryGetValue(board, out long score) ? score : 0;
	}

	public void PutScore(long score, string board)
	{
		if (!best.ContainsKey(board) || score > best[board])
		{
			best[board] = score;
		}
	}

	public void ShowLeaderboardUI()
	{
		shownCount++;
		Console.WriteLine("Leaderboard" + (best.Count == 0 ? ": no scores yet" : string.Empty));
		foreach (KeyValuePair<string, long> board in best)
		{
			Console.WriteLine("  " + board.Key + ": " + board.Value);
		}
	}
}
