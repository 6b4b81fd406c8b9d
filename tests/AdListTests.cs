using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdListTests
{
	static readonly string Sample = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "web_ad", "ad.xml"));
	static readonly string[] BuiltIn = { "bomb_expert", "feed_me", "unblock_car", "tomb_jewels", "all", "light_up", "3d_bowling", "darts_man", "bmx_monkey" };

	static void AssertBuiltIn(ManageAd ads)
	{
		Assert.Equal(BuiltIn, ads.AdList.Select(a => a.name));
		for(int i = 0; i < BuiltIn.Length; i ++)
		{
			Assert.Equal("http://www.adserver.example/unity/from_gamead.php?srcid=air_attack&destid=" + BuiltIn[i], ads.AdList[i].adurl);
			Assert.Same(ads.LocalTex[i], ads.AdList[i].localtex);
			Assert.True(ads.AdList[i].bDisplay);
		}
	}

	[Fact]
	public void BuiltInListStaysWhenTheFetchFailsOrTheListIsCut()
	{
		// With no list served, the nine built-in ads stay as they are.
		Play.Serve(null);
		Play.Run();
		ManageAd ads = Play.Find<ManageAd>();
		AssertBuiltIn(ads);
		Play.Steps("press PlayGame", "release PlayGame");
		// The same ManageAd must survive the load into the level.
		Assert.Same(ads, Play.Find<ManageAd>());
		AssertBuiltIn(ads);

		// A list cut short is not read at all, and the built-in list stays.
		Play.Serve(Sample.Replace("</allavel>", ""));
		Play.Run();
		AssertBuiltIn(Play.Find<ManageAd>());
	}

	[Fact]
	public void RemoteListUpdatesAppendsHidesAndSkipsThisGame()
	{
		Play.Serve(Sample);
		Play.Run("ads");
		ManageAd ads = Play.Find<ManageAd>();
		Assert.True(ads.globladis);
		// Known ads are updated in place and keep their local textures. New ones are appended and
		// have none.
		Assert.Equal(BuiltIn.Append("sky_racer"), ads.AdList.Select(a => a.name));
		ManageAd.AdData feed = ads.AdList[1];
		Assert.Equal("http://www.adserver.example/dest/feed_me", feed.adurl);
		Assert.Equal("http://www.adserver.example/pic/feed_me.png", feed.picurl);
		Assert.Same(ads.LocalTex[1], feed.localtex);
		Assert.True(feed.bDisplay);
		Assert.Null(ads.AdList[9].localtex);
		Assert.False(ads.AdList[7].bDisplay);
		Assert.Equal("http://www.adserver.example/unity/from_list.php?srcid=air_attack&destid=bmx_monkey", ads.AdList[8].adurl);

		Play.Serve(Sample.Replace("<display>true</display>\n\t<gamead>", "<display>false</display>\n\t<gamead>"));
		Play.Run("wait 0");
		ads = Play.Find<ManageAd>();
		Assert.False(ads.globladis);
		Assert.Equal(10, ads.AdList.Count);
	}

	[Fact]
	public void PicksSkipHiddenRepeatsAndAddedAds()
	{
		Play.Serve(Sample);
		Play.Run();
		ManageAd ads = Play.Find<ManageAd>();
		int last = -1;
		// Each pick must differ from the one before it, whether that came from GetNextAd or
		// GetDisplay. GetExistDisplay stays among the built-in ads.
		for(int i = 0; i < 50; i ++)
		{
			int next = ads.GetNextAd();
			Assert.NotEqual(last, next);
			Assert.True(ads.AdList[next].bDisplay);
			last = next;
			Assert.InRange(ads.GetExistDisplay(), 0, BuiltIn.Length - 1);
			last = ads.GetDisplay();
			Assert.True(ads.AdList[last].bDisplay);
		}
	}
}
