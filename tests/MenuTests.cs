/*
 * Checks menu buttons through scripted press and release steps: sprite swaps, when a click counts,
 * the log lines each button produces, and how the level arrows move only among unlocked levels.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void ButtonSwapsSpritesAndFiresOnlyWhenPressAndReleaseLandOnIt()
	{
		Play.Progress();
		Play.Run("press PlayGame");
		GameObject play = GameObject.Find("PlayGame");
		Assert.Equal("PlayGameDown", Play.Sprite(play));
		// Releasing elsewhere puts the button back to its up sprite without firing it.
		Play.Steps("release MoreGame");
		Assert.Equal("PlayGameUp", Play.Sprite(play));
		// A press off the button, dragged onto it, is no click.
		Play.Steps("press ManaLev", "release PlayGame");
		Assert.DoesNotContain("[scene] level", Play.Log.ToString());
		Play.Steps("press PlayGame", "release PlayGame");
		Assert.Contains("[scene] level", Play.Log.ToString());
	}

	[Fact]
	public void ButtonsPlayTheirClickAndAction()
	{
		Play.Progress();
		Play.Run();
		// Loading a full ad first means MoreGame frees it before showing more games.
		Play.Find<gamead>().CallFullAd();
		Play.Steps("press MoreGame", "release MoreGame", "press ShareGame", "release ShareGame");
		Assert.EndsWith("[plugin] adInterstitialInit()\n[sound] FlightCamera plays\n[plugin] adInterstitialFree()\n[plugin] gaShowMoreGame()\n"
			+ "[sound] FlightCamera plays\n[plugin] startShareActivity(UPATTACK)\n", Play.Log.ToString());
		Play.Steps("press BackBut", "release BackBut");
		// Back plays the UiCamera click and reloads the Menu scene, which starts the plugin and
		// shows the banner again.
		Assert.EndsWith("[sound] UiCamera plays\n[scene] Menu\n[plugin] init()\n[plugin] DisplayAd(1)\n", Play.Log.ToString());
		Play.Steps("press PlayGame", "release PlayGame");
		Assert.EndsWith("[sound] FlightCamera plays\n[scene] level\n[plugin] init()\n[plugin] init()\n", Play.Log.ToString());
		Play.Steps("lose", "send MenuObj GoMenu");
		Assert.EndsWith("[scene] StartM\n[plugin] init()\n[plugin] DisplayAd(1)\n", Play.Log.ToString());
		Play.Steps("press ExitGame", "release ExitGame");
		// Exit shows a splash ad before the application quits.
		Assert.EndsWith("[sound] FlightCamera plays\n[plugin] AdSplash()\n[app] quit\n", Play.Log.ToString());
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void ArrowsStepAmongUnlockedLevels()
	{
		Play.Progress(1);
		// With only level 1 unlocked, the second RightArrow cannot pass level 1, and two
		// LeftArrows stop at 0.
		Play.Run("press RightArrow", "release RightArrow", "press RightArrow", "release RightArrow");
		ManData data = Play.Find<ManData>();
		Assert.Equal(1, data.GetCurrentLevel());
		Play.Steps("press LeftArrow", "release LeftArrow", "press LeftArrow", "release LeftArrow");
		Assert.Equal(0, data.GetCurrentLevel());

		Play.Progress(1, 2, 3, 4);
		Play.Run();
		// Five presses against four unlocked levels check that the selection stops at level 4.
		for(int i = 0; i < 5; i ++)
		{
			Play.Steps("press RightArrow", "release RightArrow");
		}
		Assert.Equal(4, Play.Find<ManData>().GetCurrentLevel());
		Play.Steps("press PlayGame", "release PlayGame");
		Assert.Equal("MISSION 5", Play.Find<PlayInfo>().MissionTitle.text);
		Assert.Equal("Kill 6 enemies", Play.Find<PlayInfo>().MissionInfo.text);
	}
}
