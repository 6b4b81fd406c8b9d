/*
 * Checks that loading starts the plugin with a banner and that each PlayMy call reaches the
 * plugin.
 */
using Xunit;

public class PluginTests
{
	[Fact]
	public void LoadGivesInitAndBannerAndCallsReachThePlugin()
	{
		Play.Progress();
		Play.Run();
		// A fresh start logs the Menu scene, plugin init and banner, in that order.
		Assert.Equal("[scene] Menu\n[plugin] init()\n[plugin] DisplayAd(1)\n", Play.Log.ToString());
		PlayMy plugin = Play.Find<PlayMy>();
		plugin.CallShowFullAd();
		plugin.VibratorPhone(300);
		plugin.RateGame();
		plugin.CloseAd();
		Assert.EndsWith("[plugin] displayInterstitialad()\n[plugin] ShakePhone(300)\n[plugin] appStartRateActivity()\n[plugin] CloseAd()\n", Play.Log.ToString());
	}
}
