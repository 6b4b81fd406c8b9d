// Stand-in for the Unity engine (not Unity itself): WWW downloads, PlayerPrefs kept in a file,
// and AndroidJavaObject, which stands for the native ad-and-share plugin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>A real HTTP GET; the download is done when the constructor returns.</summary>
	public class WWW
	{
		public readonly string text = string.Empty;
		public readonly string error;
		public readonly bool isDone = true;

		public WWW(string url)
		{
			try
			{
				text = new HttpClient().GetStringAsync(url).Result;
			}
			catch(Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}

	/// <summary>Kept in the file that the PLAYERPREFS variable names, "playerprefs.txt" by default.</summary>
	public static class PlayerPrefs
	{
		static readonly string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		static readonly Dictionary<string, int> prefs = File.Exists(path) ? File.ReadLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			return prefs.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
		}

		public static void DeleteAll()
		{
			prefs.Clear();
		}

		public static void Save()
		{
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>
	/// The native plugin's stand-in: keeps its statics, prints each call, and answers AdSplash, as
	/// the plugin does when its exit ad closes, with AdFinish to the object named in ObjectName.
	/// </summary>
	public class AndroidJavaObject
	{
		static readonly Dictionary<string, object> statics = new Dictionary<string, object>();

		public AndroidJavaObject(string className)
		{
		}

		public void SetStatic<T>(string fieldName, T value)
		{
			statics[fieldName] = value;
		}

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("[plugin] " + methodName + "(" + string.Join(", ", args) + ")");
			if(methodName == "AdSplash")
			{
				GameObject.Find((string)statics["ObjectName"]).SendMessage("AdFinish", "closed");
			}
		}
	}
}
