/*
 * Bridges Unity to an Android Java class through one static AndroidJavaObject shared by all
 * instances. Awake creates it, passes this object's name and the game's ad settings as static Java
 * fields, then calls init, in that order. The other methods each forward a single call, such as
 * interstitial setup, share, rate or vibrate. bFullAd records whether a full-screen ad was set up
 * so it is freed only once, and AdFinish quits the app.
 */
using UnityEngine;
using System;

public class PlayMy : MonoBehaviour
{
	static AndroidJavaObject jo;
	/// <summary>
	/// Static, so every instance of this component shares the flag.
	/// </summary>
	static bool bFullAd = false;
	
	public int Pos = 0;
	
	void Awake()
	{
		jo = new AndroidJavaObject("com.quatatia.gamead.playads");
		// Start sets ObjectName again from the transform's name, which is the same GameObject's
		// name.
		jo.SetStatic<string>("ObjectName", name);
		SetGameData();
		jo.Call("init");
		
		// A Pos above 0 shows an ad at that position as soon as init has run.
		if(Pos > 0)
		{
			PlayAd(Pos);
		}
	}
	
	private System.Action<bool> mAuthCallback;
	
	void SetGameData()
	{
		jo.SetStatic("GAME_SID", "UPATTACK");
		jo.SetStatic("PREFER_KEY", "com.quatatia.airattack");
		jo.SetStatic("PREFERENCE_KEY", "com.quatatia.airattack.key");
		jo.SetStatic("AD_PID", "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		jo.SetStatic("AD_FULL", "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		jo.SetStatic("GAMEAD_ID", 3013);
		jo.SetStatic("MORE_GAME_URL", "market://search?q=pub:\"Sample Games\"");
		jo.SetStatic("GAME_LIST_URL", "http://gamead.adserver.example/wbc_game_ad/quatatia/game_list.txt");
		jo.SetStatic("GAME_IMG_URL_HEAD", "http://gamead.adserver.example/wbc_game_ad/quatatia/");
		jo.SetStatic("GAME_AD_FILE_SHOW", "gad_gs");
		
	}
	
	void Start ()
	{
		jo.SetStatic("ObjectName", this.transform.name);
	}
	
	public void CallShowFullAd()
	{
		jo.Call("displayInterstitialad");
	}
	
	public void CallFullAd()
	{
		jo.Call("adInterstitialInit");
		bFullAd = true;
	}
	
	public void CallFreeFullAd()
	{
		// Frees the full-screen ad only when CallFullAd asked for one.
		if(bFullAd)
		{
			jo.Call("adInterstitialFree");
			bFullAd = false;
		}
	}
	
	public void VibratorPhone (int itime)
	{
		jo.Call("ShakePhone", itime);
	}
		
	public void ShareGame(string gamename)
	{
		jo.Call("startShareActivity", gamename);
	}
	
	public void RateGame()
	{
		jo.Call("appStartRateActivity");
	}
	
	public void MoreGame()
	{
		jo.Call("gaShowMoreGame");
	}
	
	public void ExitApp()
	{
		jo.Call("AdSplash");
	}
	
	public void PlayAd(int pos)
	{
		jo.Call("DisplayAd", pos);
	}

	public void CloseAd()
	{
		jo.Call("CloseAd");
	}
	
	void Update ()
	{	
	}
	/// <summary>
	/// The result text is ignored; any call quits the application.
	/// </summary>
	public void AdFinish(string result)
	{
		Application.Quit();
	}
}
