using UnityEngine;

/// <summary>
/// The plugin bridge under the names that the menu and HUD call.
/// </summary>
public class gamead : PlayMy
{
	public void FreeFullAd()
	{
		CallFreeFullAd();
	}

	public void CallMoreActivity()
	{
		MoreGame();
	}

	public void CallShareApp()
	{
		ShareGame("UPATTACK");
	}

	public void CallAdSplash()
	{
		ExitApp();
	}

	public void CallAdDisplay(int pos)
	{
		PlayAd(pos);
	}
}
