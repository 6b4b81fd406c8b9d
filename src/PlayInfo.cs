/*
 * Runs the in-level HUD and the end screens. Start picks random weather and sky, sets the kill
 * target from the current level in ManData, scales the joystick and moves HUD pieces to fixed
 * offsets from the screen edges. Each frame, Update branches on menu.Mode. In Game it refreshes
 * kills, armor and ammo and checks for a win; in Over and Pause it stops the player, hides the HUD
 * and shows the end panel with a matching title. The public methods switch menu.Mode and
 * Time.timeScale, which Update then follows, and playerwin saves progress after a win.
 */
using UnityEngine;
using System;

public class PlayInfo : MonoBehaviour
{
	public TextMesh KillTxt;
	public TextMesh ArmorTxt;
	public TextMesh WeaponTxt;
	public TextMesh MissionTitle;
	public TextMesh MissionInfo;
	
	public GameObject WeaponIcon;
	
	/// <summary>
	/// Two positions for WeaponTxt: its start position for ammo counts, and one 150 units left of
	/// it for the longer reloading text.
	/// </summary>
	Vector3 WeaponTxtPos1;
	Vector3 WeaponTxtPos2;
	
	PlayerController play;
	WeaponController weapon;
	
	public GameObject KillObj;
	public GameObject ArmorObj;
	public GameObject JoyObj;
	public GameObject ChangeObj;
	public GameObject PauseButObj;
	public GameObject SwithObj;
	public GameObject FireObj;
	public GameObject MissionObj;
	
	public GameObject OverObj;
	GameUI menu;
	
	public string TitleClearName;
	public string TitleFailName;
	public string TitlePauseName;
	
	public GameObject ResumeObj;
	public GameObject NextObj;
	public GameObject RateObj;
	
	public GameObject [] WetherObj;
	public Material[] SkyObj;
	
	GameManager game;
	/// <summary>
	/// Kills needed to win; Start sets it to 2 plus the current level index.
	/// </summary>
	int LevelKillNum = 2;
	
	ManData MD;
	
	void Start()
	{
		// Integer Range excludes 4, so index is 0 to 3. Cases 0 to 2 turn on WetherObj[index] and
		// case 3 shows no weather object; only case 0 ties the sky to index.
		int index = UnityEngine.Random.Range(0, 4);
		switch(index)
		{
		case 0:
			WetherObj[index].SetActive(true);
			RenderSettings.skybox = SkyObj[index];
			break;
		case 1:
			WetherObj[index].SetActive(true);
			RenderSettings.skybox = SkyObj[UnityEngine.Random.Range(0, 4)];
			break;
		case 2:
			WetherObj[index].SetActive(true);
			RenderSettings.skybox = SkyObj[UnityEngine.Random.Range(0, 4)];
			break;
		case 3:
			RenderSettings.skybox = SkyObj[UnityEngine.Random.Range(0, 4)];
			break;
		}
		OverObj.SetActive(false);
		RateObj.SetActive(false);

		GameObject tempobj = GameObject.FindGameObjectWithTag("data");
		MD = (ManData)tempobj.GetComponent(typeof(ManData));
		// Level 0 needs 2 kills and shows MISSION 1; level 3 needs 5 kills and shows MISSION 4.
		LevelKillNum = 2 + MD.GetCurrentLevel();
		MissionTitle.text = "MISSION " + (MD.GetCurrentLevel() + 1);
		MissionInfo.text = "Kill " + LevelKillNum + " enemies";

		menu = (GameUI)FindObjectOfType (typeof(GameUI));
		
		// HUD sizes assume a 600-pixel-high screen; at 1200 pixels fRatio is 2, so the joystick
		// zone, dead zone and touch size double.
		float fRatio = Screen.height/600.0f;
		EasyJoystick joystick = (EasyJoystick)JoyObj.GetComponent(typeof(EasyJoystick));
		joystick.zoneRadius *= fRatio;
		joystick.deadZone *= fRatio;
		joystick.TouchSize *= fRatio;
		
		// The joystick sits 3 units plus its scaled radius in from the corner on each axis.
		joystick.joystickPosition = (new Vector2(3.0f + joystick.zoneRadius, joystick.zoneRadius + 3.0f));
		
		// Each HUD piece keeps its screen y and depth and gets a new x. On a 1280x720 screen
		// fRatio is 1.2, so KillObj lands at 1280 - 93.8*1.2 = 1167.44 pixels; MissionObj below is
		// measured from the left edge instead.
		Vector3 moveObjbg = GetComponent<Camera>().WorldToScreenPoint(KillObj.transform.position);
		Vector3 vstart = new Vector3(Screen.width - 93.8f*(Screen.height/600.0f), moveObjbg.y, moveObjbg.z);
		Vector3 ss = GetComponent<Camera>().ScreenToWorldPoint(vstart);
		KillObj.transform.position = ss;
		moveObjbg = GetComponent<Camera>().WorldToScreenPoint(ArmorObj.transform.position);
		vstart = new Vector3(Screen.width - 93.8f*(Screen.height/600.0f), moveObjbg.y, moveObjbg.z);
		ss = GetComponent<Camera>().ScreenToWorldPoint(vstart);
		ArmorObj.transform.position = ss;
		moveObjbg = GetComponent<Camera>().WorldToScreenPoint(ChangeObj.transform.position);
		vstart = new Vector3(Screen.width - 60*(Screen.height/600.0f), moveObjbg.y, moveObjbg.z);
		ss = GetComponent<Camera>().ScreenToWorldPoint(vstart);
		ChangeObj.transform.position = ss;
		moveObjbg = GetComponent<Camera>().WorldToScreenPoint(PauseButObj.transform.position);
		vstart = new Vector3(Screen.width - 60*(Screen.height/600.0f), moveObjbg.y, moveObjbg.z);
		ss = GetComponent<Camera>().ScreenToWorldPoint(vstart);
		PauseButObj.transform.position = ss;
		moveObjbg = GetComponent<Camera>().WorldToScreenPoint(SwithObj.transform.position);
		vstart = new Vector3(Screen.width - 60*(Screen.height/600.0f), moveObjbg.y, moveObjbg.z);
		ss = GetComponent<Camera>().ScreenToWorldPoint(vstart);
		SwithObj.transform.position = ss;
		moveObjbg = GetComponent<Camera>().WorldToScreenPoint(FireObj.transform.position);
		vstart = new Vector3(Screen.width - 102*(Screen.height/600.0f), moveObjbg.y, moveObjbg.z);
		ss = GetComponent<Camera>().ScreenToWorldPoint(vstart);
		FireObj.transform.position = ss;
		
		moveObjbg = GetComponent<Camera>().WorldToScreenPoint(WeaponIcon.transform.position);
		vstart = new Vector3(Screen.width -246*(Screen.height/600.0f), moveObjbg.y, moveObjbg.z);
		ss = GetComponent<Camera>().ScreenToWorldPoint(vstart);
		WeaponIcon.transform.position = ss;
		
		moveObjbg = GetComponent<Camera>().WorldToScreenPoint(MissionObj.transform.position);
		vstart = new Vector3(111*(Screen.height/600.0f), moveObjbg.y, moveObjbg.z);
		ss = GetComponent<Camera>().ScreenToWorldPoint(vstart);
		MissionObj.transform.position = ss;
		
		game = (GameManager)FindObjectOfType(typeof(GameManager));
		
		play = (PlayerController)FindObjectOfType(typeof(PlayerController));
		weapon = play.GetComponent<WeaponController>();
		
		// Captured once here; Update swaps WeaponTxt between the two positions each frame.
		WeaponTxtPos1 = WeaponTxt.transform.position;
		WeaponTxtPos2 = new Vector3(WeaponTxtPos1.x - 150, 
										WeaponTxtPos1.y,
										WeaponTxtPos1.z);
	}
	
	public void visibleSce(bool bVisible)
	{
		KillObj.SetActive(bVisible);
		ArmorObj.SetActive(bVisible);
		JoyObj.SetActive(bVisible);
		ChangeObj.SetActive(bVisible);
		PauseButObj.SetActive(bVisible);
		SwithObj.SetActive(bVisible);
		FireObj.SetActive(bVisible);
		MissionObj.SetActive(bVisible);
		WeaponIcon.SetActive(bVisible);
	}
	
	void Update() 
	{
		if(menu.Mode == (int)GameUI.GameMode.Game)
		{
			if(play)
			{
				// Set every frame, so returning to Game from Pause reactivates the player with no
				// other call.
				play.Active = true;
			}
			
			if(OverObj.activeSelf)
			{
				OverObj.SetActive(false);
			}
			KillTxt.text = game.Killed.ToString();
			ArmorTxt.text = "" + play.GetComponent<DamageManager>().HP;
			
			if(weapon.WeaponLists[weapon.CurrentWeapon].Icon)
			{
				WeaponIcon.GetComponent<Renderer>().material.mainTexture = weapon.WeaponLists[weapon.CurrentWeapon].Icon;
			}
			
			// Reload text shows only when the weapon has no ammo and reloading has started; for
			// example, ReloadingProcess 0.25 gives Floor(0.75*100), shown as "Reloading 75%".
			// Weapons with InfinityAmmo show no text.
			if(weapon.WeaponLists[weapon.CurrentWeapon].Ammo <= 0 && weapon.WeaponLists[weapon.CurrentWeapon].ReloadingProcess > 0) 
			{
				if(!weapon.WeaponLists[weapon.CurrentWeapon].InfinityAmmo) 
				{
					WeaponTxt.transform.position = WeaponTxtPos2;
					WeaponTxt.text = "Reloading " + Mathf.Floor((1.0f - weapon.WeaponLists[weapon.CurrentWeapon].ReloadingProcess)*100) + "%";
				} else 
				{
					WeaponTxt.text = "";
				}
			} else 
			{
				if(!weapon.WeaponLists[weapon.CurrentWeapon].InfinityAmmo) 
				{
					WeaponTxt.transform.position = WeaponTxtPos1;
					WeaponTxt.text = weapon.WeaponLists[weapon.CurrentWeapon].Ammo.ToString();
				} else 
				{
					WeaponTxt.text = "";
				}
			}
			
			// On a win, this sets menu.Mode to GameManager's Menu value, asks the ad object for a
			// full-screen ad if that object exists, and schedules playerwin 3 seconds later;
			// Invoke counts scaled time.
			if(game.Killed >= LevelKillNum)
			{
				menu.Mode = (int)GameManager.GameMode.Menu;
				GameObject adObj = GameObject.Find("GooglePlayAd");
				if(adObj != null)
				{
					PlayMy ad = (PlayMy)adObj.GetComponent(typeof(PlayMy));
					ad.CallFullAd();
				}
				Invoke("playerwin", 3.0f);
			}
			
			// The mode is tested again because the win check above may have just changed it.
			if(menu.Mode == (int)GameUI.GameMode.Game && Input.GetKeyDown(KeyCode.Escape))
			{
				menu.Mode = (int)GameUI.GameMode.Pause;
			}
		}
		else if(menu.Mode == (int)GameUI.GameMode.Over)
		{
			if(play)
			{
				play.Active = false;
			}
			
			// This branch runs every frame while in Over. A win freezes time with timeScale 0 and
			// shows the clear title; a loss shows the fail title.
			if(game.Killed >= LevelKillNum)
			{
				Time.timeScale = 0;
				GameObject titleObj = OverObj.transform.Find("Title").gameObject;
				exSprite title = (exSprite)titleObj.GetComponent(typeof(exSprite));
				title.SetSprite(title.atlas, title.atlas.GetIndexByName(TitleClearName));
			}
			else
			{
				GameObject titleObj = OverObj.transform.Find("Title").gameObject;
				exSprite title = (exSprite)titleObj.GetComponent(typeof(exSprite));
				title.SetSprite(title.atlas, title.atlas.GetIndexByName(TitleFailName));
				
			}
			
			GameObject tempobj = GameObject.FindGameObjectWithTag("data");
			ManData MD = (ManData)tempobj.GetComponent(typeof(ManData));
			
			visibleSce(false);
			OverObj.SetActive(true);
			
			ResumeObj.SetActive(false);
			int lastlev = MD.GetCurrentLevel();
			
			// Next appears only when a following level exists and its State is 1; with MaxLevel
			// 10, level index 9 always hides it.
			if (lastlev < MD.MaxLevel - 1)
			{
				ManData.LevelData Lev2 = MD.GetLD(lastlev + 1);
				if(Lev2.State == 1)
				{
					NextObj.SetActive(true);
				}
				else
				{
					NextObj.SetActive(false);
				}
			}
			else
			{
				NextObj.SetActive(false);
			}
		}
		else if(menu.Mode == (int)GameUI.GameMode.Pause)
		{
			if(play)
			{
				play.Active = false;
			}
			
			// timeScale stays 0 until ResumeGame sets it back to 1.
			Time.timeScale = 0;
			
			visibleSce(false);
			OverObj.SetActive(true);
			ResumeObj.SetActive(true);
			NextObj.SetActive(false);
			
			GameObject titleObj = OverObj.transform.Find("Title").gameObject;
			exSprite title = (exSprite)titleObj.GetComponent(typeof(exSprite));
			title.SetSprite(title.atlas, title.atlas.GetIndexByName(TitlePauseName));
		}
		
		
	}
	
	
	public void PauseGame()
	{
		// Pausing works only from Game, so an Over or AD screen cannot be turned into Pause here.
		if(menu.Mode == (int)GameUI.GameMode.Game)
		{
			menu.Mode = (int)GameUI.GameMode.Pause;
		}
	}
	
	public void ResumeGame()
	{
		// Restores Game mode, asks the gamead component on this object to show its ad with
		// argument 1, then restarts time and shows the HUD.
		menu.Mode = (int)GameUI.GameMode.Game;
		
		gamead ad = (gamead)gameObject.GetComponent(typeof(gamead));
		ad.CallAdDisplay(1);
		
		Time.timeScale = 1;
		visibleSce(true);
	}
	
	public void RateNo()
	{
		menu.Mode = (int)GameUI.GameMode.Over;
		RateObj.SetActive(false);
	}
	
	/// <summary>
	/// Runs through Invoke after a win. It sets 3 stars on the current level and calls
	/// UnlockLevel(1) before SaveAllData, so the save includes both changes.
	/// </summary>
	public void playerwin()
	{
		menu.Mode = (int)GameUI.GameMode.Over;
		
		StopSound("bgsce");
		PlaySound("victorysound");
		
		ManData.LevelData Lev1 = MD.GetLD(MD.GetCurrentLevel());
		Lev1.Star = 3;
		
		MD.UnlockLevel(1);
		
		MD.SaveAllData();
	}
	
	public void DisplayRate()
	{
		visibleSce(false);
		OverObj.SetActive(false);
		RateObj.SetActive(true);
		// Update has no branch for AD mode, so the rating panel stays up until RateNo switches to
		// Over.
		menu.Mode = (int)GameUI.GameMode.AD;
		
		gamead ad = (gamead)gameObject.GetComponent(typeof(gamead));
		ad.CallAdDisplay(1);
	}
	
	public bool isWin()
	{
		if(game.Killed >= LevelKillNum)
		{
			return true;
		}
		return false;
	}

	
	/// <summary>
	/// Finds the sound by GameObject name; if no object has that name, nothing happens.
	/// </summary>
	public void StopSound(string soundname)
	{
		GameObject gs = GameObject.Find(soundname);
		if(gs != null)
		{
			AudioSource src = (AudioSource)gs.GetComponent(typeof(AudioSource));
			src.Stop();
		}
	}

	public void PlaySound(string soundname)
	{
		// Moves the sound object under whichever camera has an enabled AudioListener and zeroes
		// its local position so it plays at the listener. If both listeners are enabled, it plays
		// twice and ends up under Camera.
		GameObject gs = GameObject.Find(soundname);
		
		GameObject gscam = GameObject.Find("FlightCamera");
		GameObject mainCamera = GameObject.Find("Camera");
		if(gs != null)
		{
			if(gscam != null || mainCamera != null)
			{
				//设置声音的位置
				if(gscam != null && gscam.GetComponent<AudioListener>().enabled == true)
				{
					gs.transform.parent = gscam.transform;
					gs.transform.localPosition = new Vector3(0,0,0);
					
					AudioSource src = (AudioSource)gs.GetComponent(typeof(AudioSource));
					src.Play();
				}
				
				if(mainCamera != null && mainCamera.GetComponent<AudioListener>().enabled == true)
				{
					gs.transform.parent = mainCamera.transform;
					gs.transform.localPosition = new Vector3(0,0,0);
					
					AudioSource src = (AudioSource)gs.GetComponent(typeof(AudioSource));
					src.Play();
				}
			}
		}
	}
}
