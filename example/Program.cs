// The start: does Unity's part for the game. It loads MainMenu, reads one command a line, gives it
// as the click, tap or key a person would, runs frames until the person can act again or nothing
// is left to wait for, and prints the screen. The end of input ends the program.
using System;
using System.Collections.Generic;
using System.Text;
using SouthernPoker;
using UnityEngine;

public static class Program
{
	private const int MaxFrames = 20 * 60 * 20;
	private static int adsPrinted;

	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("MainMenu");
		Settle();
		Console.Write(Screen());
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			string refused = Execute(line);
			if (refused != null)
			{
				Console.WriteLine(refused);
				continue;
			}
			Settle();
			if (!Application.quitRequested)
			{
				Console.Write(Screen());
			}
		}
	}

	/// <summary>Runs frames until nothing is waiting, that is, until the person can act again.</summary>
	public static void Settle()
	{
		int idle = 0;
		for (int frame = 0; frame < MaxFrames && idle < 2 && !Application.quitRequested; frame++)
		{
			EngineLoop.Step();
			idle = EngineLoop.pendingCoroutines == 0 ? idle + 1 : 0;
		}
	}

	/// <summary>Gives the command; returns why it was refused, or null.</summary>
	public static string Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : string.Empty;
		bool room = Application.loadedLevelName == "Room";
		if (!room)
		{
			switch (command)
			{
				case "new":
					return Click(Scenes.newGameButton, Scenes.menu.NewGameClick);
				case "resume":
					return Click(Scenes.menuResumeButton, Scenes.menu.resume);
				case "leaderboard":
					Scenes.menu.OnLeaderBoardClick();
					return null;
				case "update":
					return Click(Scenes.updatePopup, Scenes.menu.ClickUpdate);
				case "close":
					return Click(Scenes.updatePopup, Scenes.menu.closeUpdate);
				case "quit":
					Input.PressKey(KeyCode.Escape);
					return null;
			}
			return "Not on the menu. Commands: new, resume, leaderboard, update, close, quit";
		}
		switch (command)
		{
			case "start":
				return Click(Scenes.finishButton.gameObject, Scenes.table.Finish);
			case "tap":
				return Tap(words.Length > 1 ? words[1] : string.Empty);
			case "play":
				if (Scenes.playButton.gameObject.activeInHierarchy && !Scenes.playButton.isEnabled)
				{
					return "Play is disabled: the chosen cards don't make a hand that beats the pot.";
				}
				return Click(Scenes.playButton.gameObject, Scenes.table.playButtonClick);
			case "pass":
				return Click(Scenes.passButton.gameObject, Scenes.table.passButtonClick);
			case "sound":
				Scenes.table.toggleVolume();
				return null;
			case "leaderboard":
				Scenes.table.OnLeaderBoardClick();
				return null;
			case "back":
				Input.PressKey(KeyCode.Escape);
				return null;
		}
		return "Not on the table. Commands: start, tap <card>, play, pass, sound, leaderboard, back";
	}

	private static string Click(GameObject button, Action click)
	{
		if (!button.activeInHierarchy)
		{
			return "That button is not shown.";
		}
		click();
		return null;
	}

	private static string Tap(string symbol)
	{
		foreach (Transform t in Scenes.seats[0].grid.transform)
		{
			OfflineCard card = t.GetComponent<OfflineCard>();
			if (card.toCacheString() == symbol)
			{
				if (!card.GetComponent<BoxCollider2D>().enabled)
				{
					return "The card " + symbol + " can't be tapped now.";
				}
				card.gameObject.SendMessage("OnPress", true);
				card.gameObject.SendMessage("OnPress", false);
				return null;
			}
		}
		return "No " + symbol + " in your hand (cards are written like 3s, Th, Ad, 2h).";
	}

	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("== " + Application.loadedLevelName + " ==");
		if (Application.loadedLevelName == "Room")
		{
			Room(s);
		}
		else
		{
			Labels(Scenes.menu.transform.parent, s);
		}
		s.AppendLine("buttons: " + Buttons());
		if (NGUITools.soundVolume <= 0f)
		{
			s.AppendLine("sound: off");
		}
		List<string> ads = Heyzap.HeyzapAds.shown;
		if (ads.Count > adsPrinted)
		{
			s.AppendLine("ads shown: " + string.Join(", ", ads.GetRange(adsPrinted, ads.Count - adsPrinted)));
			adsPrinted = ads.Count;
		}
		return s.ToString();
	}

	private static void Labels(Transform t, StringBuilder s)
	{
		foreach (Transform child in t)
		{
			UILabel label = child.GetComponent<UILabel>();
			if (child.gameObject.activeInHierarchy && label != null && label.enabled && label.text.Length > 0)
			{
				s.AppendLine(child.name + ": " + label.text);
			}
			Labels(child, s);
		}
	}

	private static string Buttons()
	{
		List<string> names = new List<string>();
		Transform root = Application.loadedLevelName == "Room" ? Scenes.table.transform.parent : Scenes.menu.transform.parent;
		CollectButtons(root, names);
		return string.Join(" ", names);
	}

	private static void CollectButtons(Transform t, List<string> names)
	{
		foreach (Transform child in t)
		{
			UIButton button = child.GetComponent<UIButton>();
			if (child.gameObject.activeInHierarchy && button != null)
			{
				names.Add("[" + child.name + (button.isEnabled ? string.Empty : " (disabled)") + "]");
			}
			CollectButtons(child, names);
		}
	}

	private static void Room(StringBuilder s)
	{
		foreach (Seat seat in Scenes.seats)
		{
			StringBuilder line = new StringBuilder();
			line.Append("seat " + seat.player.id + "  " + seat.nickName.text.PadRight(14));
			line.Append(" score " + seat.player.score.ToString().PadLeft(3));
			line.Append("  cards " + seat.player.getCardList().Count.ToString().PadLeft(2));
			if (seat.fireIcon.gameObject.activeSelf)
			{
				line.Append("  turn");
			}
			if (seat.passIcon.gameObject.activeSelf)
			{
				line.Append("  passed");
			}
			if (seat.winLabel.enabled)
			{
				line.Append("  " + seat.winLabel.text);
			}
			s.AppendLine(line.ToString());
		}
		StringBuilder hand = new StringBuilder();
		foreach (Transform t in Scenes.seats[0].grid.transform)
		{
			OfflineCard card = t.GetComponent<OfflineCard>();
			hand.Append(card.getSelected() ? " [" + card.toCacheString() + "]" : " " + card.toCacheString());
		}
		s.AppendLine("your hand:" + hand);
		StringBuilder pot = new StringBuilder();
		foreach (Transform t in Scenes.pot.transform)
		{
			if (t.gameObject.activeSelf && t.GetChild(0).gameObject.activeSelf)
			{
				pot.Append(" " + t.GetComponent<OfflineCard>().toCacheString());
			}
		}
		s.AppendLine("pot:" + pot);
		if (Scenes.scoreBoard.activeSelf)
		{
			StringBuilder board = new StringBuilder();
			foreach (Seat seat in Scenes.seats)
			{
				board.Append("  " + seat.nickName.text + " " + seat.player.score);
			}
			s.AppendLine("score board:" + board);
		}
	}
}
