/*
 * Drives the game through Play's scripted steps and checks the level's layout, HUD, win, loss,
 * pause, rate panel and sounds, then checks that saved progress carries over between two separate
 * program runs. Each test resets saved progress first and reads results back from scene components
 * and the printed log, so the order of steps and asserts matters.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Prepends a press and release of PlayGame, so each level starts from the menu as a click
	/// would start it, and returns the level's PlayInfo.
	/// </summary>
	static PlayInfo StartLevel(params string[] steps)
	{
		Play.Run(new[] { "press PlayGame", "release PlayGame" }.Concat(steps).ToArray());
		return Play.Find<PlayInfo>();
	}

	[Fact]
	public void LevelStartsWithWeatherMissionAndLayoutForTheScreen()
	{
		Play.Progress();
		// The screen step resizes to 1920x1080 before the level loads, so the layout asserts see
		// scaled sizes instead of Run's 960x600.
		Play.Run("screen 1920 1080", "press PlayGame", "release PlayGame");
		PlayInfo info = Play.Find<PlayInfo>();
		Assert.Contains(RenderSettings.skybox, info.SkyObj);
		Assert.InRange(info.WetherObj.Count(o => o.activeSelf), 0, 1);
		Assert.Equal("MISSION 1", info.MissionTitle.text);
		Assert.Equal("Kill 2 enemies", info.MissionInfo.text);
		EasyJoystick joy = info.JoyObj.GetComponent<EasyJoystick>();
		Assert.Equal(180, joy.zoneRadius, 3);
		Assert.Equal(183, joy.joystickPosition.x, 3);
		Camera cam = info.GetComponent<Camera>();
		// At the 1.8 factor the kill panel sits 93.8*1.8 = 168.84 pixels in from the right edge,
		// at x 1751.16, and the mission panel 111*1.8 = 199.8 pixels from the left.
		Assert.Equal(1920 - 93.8f * 1.8f, cam.WorldToScreenPoint(info.KillObj.transform.position).x, 2);
		Assert.Equal(111 * 1.8f, cam.WorldToScreenPoint(info.MissionObj.transform.position).x, 2);
	}

	[Fact]
	public void HudShowsKillsArmourAmmoAndReload()
	{
		Play.Progress();
		PlayInfo info = StartLevel("kill");
		WeaponLauncher gun = Play.Find<WeaponController>().WeaponLists[0];
		Assert.Equal("1", info.KillTxt.text);
		Assert.Equal("100", info.ArmorTxt.text);
		Assert.Equal("30", info.WeaponTxt.text);
		Assert.Same(gun.Icon, info.WeaponIcon.GetComponent<Renderer>().material.mainTexture);
		float x = info.WeaponTxt.transform.position.x;
		gun.Ammo = 0;
		// With no ammo and reload progress 0.25, the next frame shows the remaining share, 75%,
		// and moves the text 150 units left.
		gun.ReloadingProcess = 0.25f;
		Play.Steps("wait 0");
		Assert.Equal("Reloading 75%", info.WeaponTxt.text);
		Assert.Equal(x - 150, info.WeaponTxt.transform.position.x);
		gun.InfinityAmmo = true;
		Play.Steps("wait 0");
		Assert.Equal("", info.WeaponTxt.text);
	}

	[Fact]
	public void WinAfterThreeSecondsGivesStarsUnlocksAndSaves()
	{
		Play.Progress();
		// Two kills finish mission 1, yet at 2.5 seconds the over panel is still hidden; one more
		// second brings the win screen.
		PlayInfo info = StartLevel("kill", "kill", "wait 2.5");
		Assert.Contains("[plugin] adInterstitialInit()", Play.Log.ToString());
		Assert.False(info.OverObj.activeSelf);
		Play.Steps("wait 1");
		Assert.EndsWith("[sound] bgsce stops\n[sound] victorysound plays\n", Play.Log.ToString());
		Assert.True(info.isWin());
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("TitleClear", Play.Title());
		Assert.True(info.NextObj.activeSelf);
		Assert.False(info.ResumeObj.activeSelf);
		Assert.False(info.KillObj.activeSelf);
		// Winning level 0 stores three stars under Star0 and unlocks level 1 through State1.
		Assert.Equal(3, PlayerPrefs.GetInt("Star0", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("State1", 0));
		// Going to the menu and starting again must bring the time scale back from the 0 a win
		// sets.
		Play.Steps("send MenuObj GoMenu", "press PlayGame", "release PlayGame");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void WinOnTheLastLevelShowsNoNext()
	{
		Play.Progress(1, 2, 3, 4);
		// With levels 1 to 4 unlocked, four ClickRight messages select level 4, whose mission
		// needs six kills.
		Play.Run("send ManaLev ClickRight", "send ManaLev ClickRight", "send ManaLev ClickRight", "send ManaLev ClickRight",
			"press PlayGame", "release PlayGame", "kill", "kill", "kill", "kill", "kill", "kill", "wait 3.5");
		PlayInfo info = Play.Find<PlayInfo>();
		Assert.Equal("TitleClear", Play.Title());
		Assert.False(info.NextObj.activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("Star4", 0));
	}

	[Fact]
	public void LossShowsFailWithTimeRunningAndNextOnlyWhenUnlocked()
	{
		Play.Progress();
		PlayInfo info = StartLevel("lose");
		Assert.Equal("TitleFail", Play.Title());
		// A loss keeps time running, unlike a win or a pause.
		Assert.Equal(1, Time.timeScale);
		Assert.False(info.NextObj.activeSelf);
		Assert.False(info.isWin());

		// Unlocking level 1 is what lets the fail screen offer Next.
		Play.Progress(1);
		info = StartLevel("lose");
		Assert.True(info.NextObj.activeSelf);
	}

	[Fact]
	public void PauseFreezesAndResumeGoesBackToPlay()
	{
		Play.Progress();
		// The wait 0 step lets a frame run after Escape before pause mode is checked.
		PlayInfo info = StartLevel("key Escape", "wait 0");
		Assert.Equal((int)GameUI.GameMode.Pause, Play.Find<GameUI>().Mode);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("TitlePause", Play.Title());
		Assert.True(info.ResumeObj.activeSelf);
		Assert.False(info.NextObj.activeSelf);
		Assert.False(info.KillObj.activeSelf);
		info = StartLevel("send UiCamera PauseGame", "send UiCamera ResumeGame");
		Assert.EndsWith("[plugin] DisplayAd(1)\n", Play.Log.ToString());
		Assert.Equal((int)GameUI.GameMode.Game, Play.Find<GameUI>().Mode);
		Assert.Equal(1, Time.timeScale);
		Assert.True(info.KillObj.activeSelf);
		Assert.False(info.OverObj.activeSelf);
	}

	[Fact]
	public void RatePanelShowsBannerAndNoGoesToOver()
	{
		Play.Progress();
		PlayInfo info = StartLevel("send UiCamera DisplayRate");
		Assert.Equal((int)GameUI.GameMode.AD, Play.Find<GameUI>().Mode);
		Assert.True(info.RateObj.activeSelf);
		Assert.False(info.OverObj.activeSelf);
		Assert.EndsWith("[plugin] DisplayAd(1)\n", Play.Log.ToString());
		Play.Steps("send UiCamera RateNo");
		Assert.False(info.RateObj.activeSelf);
		Assert.True(info.OverObj.activeSelf);
		Assert.Equal("TitleFail", Play.Title());
	}

	[Fact]
	public void SoundsPlayAtTheCameraWhoseListenerIsOn()
	{
		Play.Progress();
		PlayInfo info = StartLevel();
		info.PlaySound("victorysound");
		Transform sound = GameObject.Find("victorysound").transform;
		Assert.Equal("FlightCamera", sound.parent.name);
		Assert.Equal(sound.parent.position.x, sound.position.x);
		// With FlightCamera's listener off, bgsce leaves no play line in the log, only its stop.
		GameObject.Find("FlightCamera").GetComponent<AudioListener>().enabled = false;
		info.PlaySound("bgsce");
		info.StopSound("bgsce");
		Assert.EndsWith("[sound] victorysound plays\n[sound] bgsce stops\n", Play.Log.ToString());
	}
}

public class ProgressTests
{
	/// <summary>
	/// Runs the built example as its own dotnet process with the given prefs file, writes the steps
	/// to its input, closes it and blocks until its output ends.
	/// </summary>
	static string Start(string prefs, string steps)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.Environment["PLAYERPREFS"] = prefs;
		// Its ad list comes from its own stand-in server on a free port of this machine.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		// Port 0 lets the system pick a free port, which is read into http_proxy before the
		// listener stops.
		free.Start();
		start.Environment["http_proxy"] = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		start.RedirectStandardInput = start.RedirectStandardOutput = true;
		using Process game = Process.Start(start);
		game.StandardInput.Write(steps);
		game.StandardInput.Close();
		return game.StandardOutput.ReadToEnd();
	}

	[Fact]
	public void WonLevelIsUnlockedAndStarredOnTheNextStart()
	{
		string prefs = Path.GetTempFileName();
		Start(prefs, "press PlayGame\nrelease PlayGame\nkill\nkill\nwait 4\n");
		Assert.Contains("Star0=3", File.ReadAllText(prefs));
		// The second run reads the prefs the first one wrote, so RightArrow can reach level 1.
		string shown = Start(prefs, "press RightArrow\nrelease RightArrow\npress PlayGame\nrelease PlayGame\nshow\n");
		Assert.Contains("MissionTitle at 111,560: MISSION 2", shown);
	}
}
