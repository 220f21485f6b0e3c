// Stand-in for the ad network (Telretor.Platform.Ad): none can be had here, so an ad is always
// ready, a rewarded ad counts as watched, and the square counter stays 0 unless a test sets it.
using System;

namespace Telretor.Platform
{
	public static class Ad
	{
		public enum Type { banner, interstitialReward }

		public struct Counters
		{
			public int square;
		}

		public static Counters counters;

		public static bool Available (Type type) => true;

		public static void Show (Type type, Action<bool> done) => done (true);

		public static void Hide (Type type)
		{
		}
	}
}
