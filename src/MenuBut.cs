/*
 * Turns mouse presses on a UI sprite into button clicks. On a left press or release it raycasts
 * from UiCamera against layer 8. A press on this object records its name in clickname and shows
 * the down sprite. A release over it shows the up sprite and, only if clickname still holds that
 * name, runs the action chosen by a substring of the object's name. Actions play a click sound;
 * most free the full-screen ad through the gamead component on UiCamera, then load a scene or call
 * gamead, while the arrows step the level choice on SmallControl.
 */
using UnityEngine;

public class MenuBut : MonoBehaviour {
	
	/// <summary>
	/// Atlas sprite names for the pressed and released looks; an empty name leaves the current
	/// sprite as it is.
	/// </summary>
	public string downName = string.Empty;
	public string upName = string.Empty;
	
	/// <summary>
	/// Name of the object pressed on this instance; a press elsewhere clears it, so the press and
	/// the release must both land on this object.
	/// </summary>
	public string clickname = string.Empty;
	
	/// <summary>
	/// Reused by both raycasts; a miss leaves hit.transform null, which the checks below test.
	/// </summary>
	RaycastHit hit = new RaycastHit();

	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			Camera uiCamera = (Camera)GameObject.Find("UiCamera").GetComponent(typeof(Camera));
			if (uiCamera != null) {
				Ray ray = uiCamera.ScreenPointToRay (Input.mousePosition);
				// 1 << 8 limits the ray to layer 8, so button colliders must sit on that layer.
				Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << 8);
				if (null != hit.transform && hit.transform.gameObject == this.gameObject) 
				{
					clickname = hit.transform.gameObject.name;

					exSprite ts = (exSprite)this.GetComponent(typeof(exSprite));
					if(downName.Length > 0)
					{
						int index = ts.atlas.GetIndexByName(downName);
						// SetSprite runs only when the sprite index actually changes.
						if(index != ts.index)
						{
							ts.SetSprite(ts.atlas, index);
						}
					}
				}
				else
				{
					// A press off this button, so a release on it later is no click.
					clickname = string.Empty;
					exSprite ts = (exSprite)this.GetComponent(typeof(exSprite));
					if(upName.Length > 0 && ts != null)
					{
						int index = ts.atlas.GetIndexByName(upName);
						if(index != ts.index)
						{
							ts.SetSprite(ts.atlas, index);
						}
					}
				}
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			Camera uiCamera = (Camera)GameObject.Find("UiCamera").GetComponent(typeof(Camera));
			if (uiCamera != null) 
			{
				Ray ray = uiCamera.ScreenPointToRay (Input.mousePosition);
				Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << 8);
				if (null != hit.transform && hit.transform.gameObject == this.gameObject) 
				{
					exSprite ts = (exSprite)this.GetComponent(typeof(exSprite));
					if(upName.Length > 0)
					{
						int index = ts.atlas.GetIndexByName(upName);
						if(index != ts.index)
						{
							ts.SetSprite(ts.atlas, index);
						}
					}
					
					// A press that started elsewhere arrives here with clickname empty, so
					// dragging onto the button is not a click.
					if(clickname != hit.transform.gameObject.name)
					{
						return ;
					}

					// Actions match by substring in this order and the first match wins, so a name
					// holding two keys runs only the earlier one.
					if(hit.transform.gameObject.name.IndexOf("MoreGame") >= 0)
					{
						GameObject soundObj = GameObject.Find("FlightCamera");
						soundObj.GetComponent<AudioSource>().Play();

						gamead ad = (gamead)GameObject.Find("UiCamera").GetComponent(typeof(gamead));
						// The full-screen ad is freed before leaving the menu or opening another
						// screen.
						ad.FreeFullAd();

						ad.CallMoreActivity();
					}
					else if(hit.transform.gameObject.name.IndexOf("PlayGame") >= 0)
					{
						GameObject soundObj = GameObject.Find("FlightCamera");
						soundObj.GetComponent<AudioSource>().Play();

						gamead ad = (gamead)GameObject.Find("UiCamera").GetComponent(typeof(gamead));
						ad.FreeFullAd();

						Application.LoadLevel("level");
					}
					else if(hit.transform.gameObject.name.IndexOf("ShareGame") >= 0)
					{
						GameObject soundObj = GameObject.Find("FlightCamera");
						soundObj.GetComponent<AudioSource>().Play();

						gamead ad = (gamead)GameObject.Find("UiCamera").GetComponent(typeof(gamead));
						ad.FreeFullAd();

						ad.CallShareApp();
					}
					else if(hit.transform.gameObject.name.IndexOf("LeftArrow") >= 0)
					{
						GameObject soundObj = GameObject.Find("UiCamera");
						soundObj.GetComponent<AudioSource>().Play();

						// The level choice lives on the ManaLev object; the arrows step it left or
						// right without changing scene.
						GameObject levelObj = GameObject.Find("ManaLev");
						SmallControl levelChoice = (SmallControl)levelObj.GetComponent(typeof(SmallControl));
						levelChoice.ClickLeft();
					}
					else if(hit.transform.gameObject.name.IndexOf("RightArrow") >= 0)
					{
						GameObject soundObj = GameObject.Find("UiCamera");
						soundObj.GetComponent<AudioSource>().Play();

						GameObject levelObj = GameObject.Find("ManaLev");
						SmallControl levelChoice = (SmallControl)levelObj.GetComponent(typeof(SmallControl));
						levelChoice.ClickRight();
					}
					else if(hit.transform.gameObject.name.IndexOf("BackBut") >= 0)
					{
						GameObject soundObj = GameObject.Find("UiCamera");
						soundObj.GetComponent<AudioSource>().Play();

						Application.LoadLevel("Menu");
					}
					else if(hit.transform.gameObject.name.IndexOf("ExitGame") >= 0)
					{
						GameObject soundObj = GameObject.Find("FlightCamera");
						soundObj.GetComponent<AudioSource>().Play();

						gamead ad = (gamead)GameObject.Find("UiCamera").GetComponent(typeof(gamead));
						ad.FreeFullAd();

						ad.CallAdSplash();
					}
				}
				else
				{
					// Releasing off the button still restores the up sprite, undoing the down look
					// shown on press.
					exSprite ts = (exSprite)this.GetComponent(typeof(exSprite));
					if(upName.Length > 0)
					{
						int index = ts.atlas.GetIndexByName(upName);
						if(index != ts.index)
						{
							ts.SetSprite(ts.atlas, index);
						}
					}
				}
			}
		}
	}
	
	public void GoMenu()
	{
		Application.LoadLevel("StartM");
	}
}
