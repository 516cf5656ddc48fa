/*
 * Orders the first four table players by score, highest first, and uses that order to find the
 * leader, the last-placed player, the best-placed bot and score gaps. Each query rebuilds the
 * order from OfflineBaseTable.listPlayer, which needs at least four players.
 */
using System.Collections.Generic;

public class TopPlayer
{
	public static OfflinePlayer chickenPlayer()
	{
		return listTopPlayer()[3];
	}

	public static List<OfflinePlayer> listTopPlayer()
	{
		List<OfflinePlayer> list = new List<OfflinePlayer>();
		for (int i = 0; i < 4; i++)
		{
			list.Add(OfflineBaseTable.listPlayer[i]);
		}
		// Exchange sort over four entries: any lower score ahead of a higher one is swapped,
		// leaving descending order.
		for (int j = 0; j < 3; j++)
		{
			for (int k = j + 1; k < 4; k++)
			{
				if (list[j].score < list[k].score)
				{
					OfflinePlayer offlinePlayer = list[j];
					list[j] = list[k];
					list[k] = offlinePlayer;
				}
			}
		}
		return list;
	}

	public static int moreTopBot()
	{
		if (OfflineBaseTable.listPlayer != null && OfflineBaseTable.listPlayer.Count != 0)
		{
			return OfflineBaseTable.listPlayer[0].score - topBotPlayer().score;
		}
		return 0;
	}

	public static OfflinePlayer topBotPlayer()
	{
		if (listTopPlayer()[0].isBot)
		{
			return listTopPlayer()[0];
		}
		return listTopPlayer()[1];
	}

	public static int topMoreChicken()
	{
		List<OfflinePlayer> list = listTopPlayer();
		return list[0].score - list[3].score;
	}

	public static OfflinePlayer topPlayer()
	{
		return listTopPlayer()[0];
	}
}
