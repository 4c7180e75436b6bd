// Stand-in for the ad networks (banners, interstitials), which can't run here: each call prints the ad it would show or remove.
using System;
using System.Runtime.CompilerServices;

public static class AdsScript
{
	static void Ad([CallerMemberName] string call = null) => Console.WriteLine("ad: " + call);
	public static void ShowTopRightBanner() => Ad();
	public static void RemoveTopRightBanner() => Ad();
	public static void ShowBottomRightBanner() => Ad();
	public static void RemoveBottomRightBanner() => Ad();
	public static void ShowCenterBanner() => Ad();
	public static void RemoveCenterBanner() => Ad();
	public static void ShowAdmob() => Ad();
	public static void ShowStartApp() => Ad();
	public static void ShowAdOnLevelCompleteOrPause() => Ad();
	public static void ShowAdOnLevelFail() => Ad();
}
