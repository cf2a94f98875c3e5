/*
 * String names of ad lifecycle events; handlers compare the name they receive against these with
 * ==, so each value must match exactly what the native side sends, including case.
 */
using UnityEngine;

namespace admob
{
	public class AdmobEvent
	{

		public static readonly string onAdLoaded = "onAdLoaded";
		public static readonly string onAdFailedToLoad = "onAdFailedToLoad";
		public static readonly string onAdOpened = "onAdOpened";
		public static readonly string adViewWillDismissScreen = "adViewWillDismissScreen";
		public static readonly string onAdClosed = "onAdClosed";
		public static readonly string onAdLeftApplication = "onAdLeftApplication";
		public static readonly string onRewardedVideoStarted = "onRewardedVideoStarted";
		public static readonly string onRewardedVideoCompleted = "onRewardedVideoCompleted";
		public static readonly string onRewarded = "onRewarded";


	}
}
