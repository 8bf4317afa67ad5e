// Stand-in for the ConsoliAds ad SDK: it prints what the ad network would show. No ad is paid for,
// and a rewarded video counts as watched only when the host says so (FinishRewardedVideo).
using System;

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds();
	public static event Action onRewardedVideoAdCompletedEvent;
	static bool rewardedVideoShowing;

	/// <summary>The store page that "rate us" opens; a setting of the app's listing.</summary>
	public string storePageURL = "market://details?id=taxi.game";

	public void HideBanner() => Console.WriteLine("Ad: banner hidden");
	public void LogScreen(string screenName) => Console.WriteLine("Ad log: " + screenName);
	public string RateUsURL() => storePageURL;

	internal static void ShowRewardedVideo()
	{
		rewardedVideoShowing = true;
		Console.WriteLine("Ad: rewarded video showing");
	}

	/// <summary>Stand-in only: the host's player watched the video being shown to its end.</summary>
	public static void FinishRewardedVideo()
	{
		if (!rewardedVideoShowing)
		{
			Console.WriteLine("Ad: no rewarded video is showing");
			return;
		}
		rewardedVideoShowing = false;
		Console.WriteLine("Ad: rewarded video completed");
		onRewardedVideoAdCompletedEvent?.Invoke();
	}
}

public static class ConsoliGSSUtills
{
	public static void hideBanner() => ConsoliAds.Instance.HideBanner();
	public static void showAd(int sceneIndex) => Console.WriteLine("Ad: interstitial shown, scene " + sceneIndex);
	public static void showRewardedVideo() => ConsoliAds.ShowRewardedVideo();
}
