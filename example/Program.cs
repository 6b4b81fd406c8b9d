// The start: does the engine's part. Builds the game's scenes in code ("Menu", which "StartM" is
// too, and "level"), runs the frames and passes on the player's steps, one a line, from standard
// input. With http_proxy on this machine, it serves the stand-in ad server there.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		// Only a loopback proxy gets the local ad server, and new Uri throws on a value that is
		// not an absolute URI, which ends the run before the first scene.
		if(proxy != null && new Uri(proxy).IsLoopback)
		{
			// The port comes from the proxy value, and the ad server is served from the stubs
			// folder beside the program.
			AdServer.Start(new Uri(proxy).Port, Path.Combine(AppContext.BaseDirectory, "stubs"));
		}
		Start();
		string line;
		// Input ends the loop at end of stream, and a quit from the game ends it before the next
		// line is read.
		while(!Application.hasQuit && (line = Console.ReadLine()) != null)
		{
			// Echoing the step only when input is redirected makes the output read as a transcript
			// of the steps.
			if(Console.IsInputRedirected)
			{
				Console.WriteLine("> " + line);
			}
			try
			{
				Step(line);
			}
			catch(Exception e)
			{
				// A bad step is reported and play goes on, so one wrong line does not end the run.
				Console.WriteLine("error: " + e.GetBaseException().Message);
			}
		}
	}

	public static void Start()
	{
		// BuildScene must be set before Boot, so that the first scene is already built by Build.
		Application.BuildScene = Build;
		Engine.Boot("Menu");
		Engine.Frame();
	}

	/// <summary>
	/// One step of the player's; each runs at least one frame, and one more after a level load, so
	/// that the new scene has started. What is shown, is shown after the frames.
	/// </summary>
	public static void Step(string line)
	{
		// An empty or blank line gives no words, which falls to the null case and only runs a
		// frame.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		Action after = null;
		switch(w.FirstOrDefault())
		{
		case "press":
		case "release":
			// The mouse goes to the named object's screen point as seen by UiCamera, so that
			// object lies under the press or release.
			Input.mousePosition = Named("UiCamera").GetComponent<Camera>().WorldToScreenPoint(Named(w[1]).transform.position);
			// A step is either a press or a release, never both.
			Input.mouseDown = w[0] == "press";
			Input.mouseUp = w[0] == "release";
			break;
		case "key":
			Input.key = Enum.Parse<KeyCode>(w[1]);
			break;
		case "kill":
			Find<GameManager>().Killed++;
			break;
		case "lose":
			Find<GameUI>().Mode = (int)GameUI.GameMode.Over;
			break;
		case "send":
			Named(w[1]).SendMessage(w[2], w.ElementAtOrDefault(3));
			break;
		case "wait":
			// A wait of zero still runs one frame. With a step of 0.02 seconds, for example, wait
			// 2.5 gives 125 frames.
			frames = Math.Max(1, (int)Math.Ceiling(float.Parse(w[1]) / Engine.deltaTime));
			break;
		case "screen":
			Screen.width = int.Parse(w[1]);
			Screen.height = int.Parse(w[2]);
			break;
		case "show":
			after = Show;
			break;
		case "ads":
			after = Ads;
			break;
		case null:
			break;
		default:
			throw new ArgumentException("no such step: " + w[0]);
		}
		for(int i = 0; i < frames && !Application.hasQuit; i ++)
		{
			// A frame that loads a level adds one more, so the new scene gets to start.
			if(Engine.Frame())
			{
				frames ++;
			}
		}
		// Show and ads print only after all the frames, so they report the state after the step.
		after?.Invoke();
	}

	static GameObject Named(string name)
	{
		return GameObject.Find(name) ?? throw new ArgumentException("nothing named " + name);
	}

	static T Find<T>() where T : Component
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T)) ?? throw new ArgumentException("no " + typeof(T).Name + " here");
	}

	static void Show()
	{
		GameUI ui = (GameUI)UnityEngine.Object.FindObjectOfType(typeof(GameUI));
		PlayInfo info = (PlayInfo)UnityEngine.Object.FindObjectOfType(typeof(PlayInfo));
		// With no GameUI, the scene is taken to be the menu. Sky and weather are printed only
		// where a PlayInfo exists.
		Console.WriteLine("mode " + (ui ? ((GameUI.GameMode)ui.Mode).ToString() : "menu") + ", time scale " + Time.timeScale
			+ (info ? ", sky " + RenderSettings.skybox.name + ", weather " + string.Join(" ", info.WetherObj.Where(o => o.activeSelf).Select(o => o.name)) : ""));
		Camera cam = Named("UiCamera").GetComponent<Camera>();
		foreach(Component c in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
		{
			// Components with no text, sprite or texture name print nothing.
			string shown = c is TextMesh t ? t.text : c is exSprite s ? s.atlas.spriteNames[s.index] : (c as Renderer)?.material.mainTexture?.name;
			if(shown != null)
			{
				Vector3 at = cam.WorldToScreenPoint(c.transform.position);
				Console.WriteLine("  " + c.name + " at " + at.x + "," + at.y + ": " + shown);
			}
		}
	}

	static void Ads()
	{
		ManageAd ads = Find<ManageAd>();
		Console.WriteLine("ads " + (ads.globladis ? "shown" : "hidden"));
		foreach(ManageAd.AdData a in ads.AdList)
		{
			Console.WriteLine("  " + a.name + " " + a.adurl + " " + a.picurl + (a.bDisplay ? " shown" : " hidden"));
		}
		// A pick of -1 means no ad and prints none.
		Func<int, string> name = i => i < 0 ? "none" : ads.AdList[i].name;
		Console.WriteLine("next " + name(ads.GetNextAd()) + ", exist " + name(ads.GetExistDisplay()) + ", display " + name(ads.GetDisplay()));
	}

	static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent?.transform;
		// The position is set after the parent, so it is relative to that parent.
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	/// <summary>A blank sprite whose atlas holds the names, or the object's own name.</summary>
	static GameObject Sprite(string name, float x, float y, GameObject parent = null, params string[] names)
	{
		GameObject o = Obj(name, x, y, parent);
		exSprite s = o.AddComponent<exSprite>();
		s.atlas = new exAtlas();
		// With no names given, the atlas holds just the object's own name.
		s.atlas.spriteNames = names.Length > 0 ? names : new[] { name };
		return o;
	}

	static TextMesh Text(string name, float x, float y, GameObject parent)
	{
		return Obj(name, x, y, parent).AddComponent<TextMesh>();
	}

	static void Button(string name, float x, float y)
	{
		GameObject o = Sprite(name, x, y, null, name + "Up", name + "Down");
		o.layer = 8;
		o.AddComponent<BoxCollider>().size = new Vector3(120, 50, 1);
		MenuBut b = o.AddComponent<MenuBut>();
		b.upName = name + "Up";
		b.downName = name + "Down";
	}

	static void Build(string scene)
	{
		GameObject cam = Obj("UiCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		GameObject flight = Obj("FlightCamera");
		flight.AddComponent<AudioSource>();
		flight.AddComponent<AudioListener>();
		gamead ad = cam.AddComponent<gamead>();
		// A level returns before the menu's ad position and buttons are set.
		if(scene == "level")
		{
			BuildLevel(cam);
			return;
		}
		ad.Pos = 1;
		// The data and the ad list are kept from the first menu on.
		if(!UnityEngine.Object.FindObjectOfType(typeof(ManData)))
		{
			Obj("Data").AddComponent<ManData>().gameObject.tag = "data";
			ManageAd ads = Obj("AdList").AddComponent<ManageAd>();
			// Each local texture is named by its index, so ad output can tell them apart.
			for(int i = 0; i < ads.LocalTex.Length; i ++)
			{
				ads.LocalTex[i] = new Texture2D();
				ads.LocalTex[i].name = "local" + i;
			}
		}
		Obj("ManaLev").AddComponent<SmallControl>();
		Button("PlayGame", 0, 100);
		Button("MoreGame", 0, 30);
		Button("ShareGame", 0, -40);
		Button("ExitGame", 0, -110);
		Button("LeftArrow", -200, 100);
		Button("RightArrow", 200, 100);
		Button("BackBut", -400, 250);
	}

	static void BuildLevel(GameObject cam)
	{
		PlayInfo info = cam.AddComponent<PlayInfo>();
		Obj("GameUI").AddComponent<GameUI>();
		Obj("GameManager").AddComponent<GameManager>();
		GameObject player = Obj("Player");
		player.AddComponent<PlayerController>();
		WeaponLauncher gun = new WeaponLauncher();
		gun.Icon = new Texture2D();
		gun.Icon.name = "cannon";
		gun.Ammo = 30;
		player.AddComponent<WeaponController>().WeaponLists = new[] { gun };
		player.AddComponent<DamageManager>();
		Obj("GooglePlayAd").AddComponent<PlayMy>();
		Obj("bgsce").AddComponent<AudioSource>();
		Obj("victorysound").AddComponent<AudioSource>();

		info.KillObj = Sprite("KillObj", 380, 260);
		info.KillTxt = Text("KillTxt", 40, 0, info.KillObj);
		info.ArmorObj = Sprite("ArmorObj", 380, 220);
		info.ArmorTxt = Text("ArmorTxt", 40, 0, info.ArmorObj);
		info.JoyObj = Sprite("JoyObj", -400, -220);
		info.JoyObj.AddComponent<EasyJoystick>();
		info.ChangeObj = Sprite("ChangeObj", 420, -100);
		info.PauseButObj = Sprite("PauseButObj", 420, 180);
		info.SwithObj = Sprite("SwithObj", 420, -160);
		info.FireObj = Sprite("FireObj", 380, -230);
		info.MissionObj = Obj("MissionObj", -380, 260);
		info.MissionTitle = Text("MissionTitle", 0, 0, info.MissionObj);
		info.MissionInfo = Text("MissionInfo", 0, -30, info.MissionObj);
		info.WeaponIcon = Obj("WeaponIcon", 240, 260);
		info.WeaponIcon.AddComponent<Renderer>().material = new Material();
		info.WeaponTxt = Text("WeaponTxt", 40, 0, info.WeaponIcon);

		info.TitleClearName = "TitleClear";
		info.TitleFailName = "TitleFail";
		info.TitlePauseName = "TitlePause";
		info.OverObj = Sprite("OverObj", 0, 0);
		Sprite("Title", 0, 80, info.OverObj, info.TitleClearName, info.TitleFailName, info.TitlePauseName);
		info.ResumeObj = Sprite("ResumeObj", -80, -60, info.OverObj);
		info.NextObj = Sprite("NextObj", 80, -60, info.OverObj);
		// The panel's way back to the menu, through GoMenu.
		Sprite("MenuObj", 0, -120, info.OverObj).AddComponent<MenuBut>();
		info.RateObj = Sprite("RateObj", 0, 0);

		// All weather starts off, and the tests allow at most one to be on after the level starts.
		info.WetherObj = new[] { Obj("Rain"), Obj("Snow"), Obj("Fog") };
		foreach(GameObject o in info.WetherObj)
		{
			o.SetActive(false);
		}
		// The skybox chosen must be one of these materials.
		info.SkyObj = new[] { "Dawn", "Day", "Dusk", "Night" }.Select(n => new Material { name = n }).ToArray();
	}
}
