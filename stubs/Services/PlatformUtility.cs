// Stand-in for the device plugin (store page, rating dialog): prints instead of calling the platform.
using UnityEngine;

public static class PlatformUtility
{
	public static void KickMoreApps()
	{
		Application.OpenURL("https://example.invalid/more-apps");
	}

	public static void KickPleaseDialog()
	{
		Host.Out.WriteLine("rating dialog shown (answers go to PleaseListener: PleaseNow, PleaseRater, PleaseNever)");
	}

	// Minutes between two rating prompts.
	public static int getPleaseRateInterval()
	{
		return 60 * 24 * 3;
	}
}
