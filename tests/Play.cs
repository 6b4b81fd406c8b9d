using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example as the program does and plays steps through it.</summary>
static class Play
{
	public static StringWriter Log;

	static Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
		Serve(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "web_ad", "ad.xml")));
	}

	/// <summary>The stand-in ad server serves this list from now on; null: no list at all.</summary>
	public static void Serve(string xml)
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(folder, "web_ad"));
		if(xml != null)
		{
			File.WriteAllText(Path.Combine(folder, "web_ad", "ad.xml"), xml);
		}
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + AdServer.Start(0, folder));
	}

	/// <summary>Saved progress for the next start: these levels unlocked beside level 0.</summary>
	public static void Progress(params int[] unlocked)
	{
		PlayerPrefs.DeleteAll();
		foreach(int level in unlocked)
		{
			PlayerPrefs.SetInt("State" + level, 1);
		}
	}

	/// <summary>A new start on a 960x600 screen, then the steps; Log keeps what is printed.</summary>
	public static void Run(params string[] steps)
	{
		Log = new StringWriter();
		Console.SetOut(Log);
		Screen.width = 960;
		Screen.height = 600;
		Program.Start();
		Steps(steps);
	}

	public static void Steps(params string[] steps)
	{
		foreach(string step in steps)
		{
			Program.Step(step);
		}
	}

	public static T Find<T>() where T : Component
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	public static string Sprite(GameObject o)
	{
		exSprite s = o.GetComponent<exSprite>();
		return s.atlas.spriteNames[s.index];
	}

	public static string Title()
	{
		return Sprite(Find<PlayInfo>().OverObj.transform.Find("Title").gameObject);
	}
}
