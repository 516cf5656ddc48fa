using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SouthernPoker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh saved state (its own PlayerPrefs and log files) and drives the
/// scenes the start builds, frame by frame, as the start does.
/// </summary>
public abstract class TableTest : IDisposable
{
	private readonly string folder = Path.Combine(Path.GetTempPath(), "table-tests-" + Guid.NewGuid().ToString("N"));

	protected TableTest()
	{
		Directory.CreateDirectory(folder);
		PlayerPrefs.path = Path.Combine(folder, "prefs.json");
		Debug.logPath = Path.Combine(folder, "player.log");
		Scenes.Register();
		SPConstant.RESUME = false;
		SPConstant.useFixCards = false;
		SPConstant.cardList1.Clear();
		SPConstant.cardList2.Clear();
		SPConstant.cardList3.Clear();
		SPConstant.cardList4.Clear();
		OfflineBaseTable.isDeuce = false;
		OfflineBaseTable.is4Kind = false;
		OfflineBaseTable.is3Straight = false;
		NGUITools.soundVolume = 1f;
		NGUITools.playedClips.Clear();
		Heyzap.HeyzapAds.shown.Clear();
		Application.openedURLs.Clear();
		Application.quitRequested = false;
		GameManager.Instance.Authenticate();
	}

	public void Dispose()
	{
		Directory.Delete(folder, true);
	}

	protected static string Log()
	{
		return File.Exists(Debug.logPath) ? File.ReadAllText(Debug.logPath) : string.Empty;
	}

	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		EngineLoop.Step();
	}

	protected static void Frames(float seconds)
	{
		for (int i = 0; i < seconds / EngineLoop.frameTime; i++)
		{
			EngineLoop.Step();
		}
	}

	/// <summary>Cards written as "3s 4h Td", made outside any scene.</summary>
	protected static List<OfflineCard> Cards(string symbols)
	{
		return symbols.Split(' ', StringSplitOptions.RemoveEmptyEntries)
			.Select(s => new OfflineCard(OfflineBaseCard.GetRankBySymbol(s[0].ToString()), OfflineBaseCard.GetSuitBySymbol(s[1].ToString())))
			.ToList();
	}

	protected static string Symbols(IEnumerable<OfflineCard> cards)
	{
		return string.Join(" ", cards.Select(c => c.toCacheString()));
	}

	protected static OfflinePlayer Seat(int i)
	{
		return Scenes.seats[i].player;
	}

	protected static string Hand(int seat)
	{
		return Symbols(Seat(seat).getCardList());
	}

	protected static bool PersonCanAct()
	{
		return Scenes.playButton.gameObject.activeSelf;
	}

	protected static string Command(string line)
	{
		string refused = Program.Execute(line);
		Assert.Null(refused);
		Program.Settle();
		return Program.Screen();
	}

	/// <summary>
	/// A round saved as CacheUtils writes it ("seat,nickname,passed,cards" joined by '@'), the
	/// table loaded in resume mode and started, and play run up to the person's turn.
	/// </summary>
	protected static void ResumeRound(string players, string pot, string actorName, string focusName)
	{
		PlayerPrefs.SetString("p1-info", players);
		if (pot != null)
		{
			PlayerPrefs.SetString("p1-evalue", pot);
		}
		PlayerPrefs.SetString("p1-actor-name", actorName);
		PlayerPrefs.SetString("p1-focus-name", focusName);
		SPConstant.RESUME = true;
		Load("Room");
		Command("start");
	}

	/// <summary>The table with only these hands, dealt as a new game, seat 0 leading.</summary>
	protected static void StartWithHands(string seat0, string seat1, string seat2, string seat3)
	{
		SPConstant.useFixCards = true;
		SPConstant.cardList1.AddRange(OfflineSimpleCard.parser(seat0.Replace(' ', ',')));
		SPConstant.cardList2.AddRange(OfflineSimpleCard.parser(seat1.Replace(' ', ',')));
		SPConstant.cardList3.AddRange(OfflineSimpleCard.parser(seat2.Replace(' ', ',')));
		SPConstant.cardList4.AddRange(OfflineSimpleCard.parser(seat3.Replace(' ', ',')));
		Load("Room");
		Command("start");
	}
}
