// Stand-in for the Heyzap ad SDK: it reaches no ad network; it records which ads were asked to show.
using System.Collections.Generic;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static string publisherId;

		/// <summary>Every ad shown, in order: "banner top", "interstitial".</summary>
		public static readonly List<string> shown = new List<string>();

		public static void Start(string publisherId, int options)
		{
			HeyzapAds.publisherId = publisherId;
		}
	}

	public static class HZInterstitialAd
	{
		public static bool fetched;

		public static void Fetch()
		{
			fetched = true;
		}

		public static void Show()
		{
			HeyzapAds.shown.Add("interstitial");
		}
	}

	public static class HZBannerAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		public static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			listener = displayListener;
		}

		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			HeyzapAds.shown.Add("banner " + options.Position);
		}
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_TOP = "top";

		public string Position;
	}
}
