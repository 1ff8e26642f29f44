// Stands in for the platform's rewarded video ads (no ad network here): an ad is always ready, and showing one
// reports it opened and then watched to the end, at once.
using System;

namespace Advertising
{
	public static class RewardedAds
	{
		public const string Opened = "adOpened", Completed = "adCompleted", Abandoned = "adAbandoned";

		public static bool IsAvailable() => true;

		/// <summary>Shows an ad; the listener hears Opened, then Completed.</summary>
		public static void Show(Action<string> listener)
		{
			listener(Opened);
			listener(Completed);
		}
	}
}
