/*
 * Keeps a list of cross-promotion ad entries and picks which one to show. Awake seeds one entry
 * per DestArray name, with a local texture and a built link. Start keeps the object alive across
 * scene loads and runs ParseXml once; ParseXml downloads an ad list and adds, updates or hides
 * entries by name. The Get methods pick random indices from AdList and store each pick in
 * DisplayIndex, which GetNextAd reads so it can avoid repeating the last ad. globladis is set from
 * the first display tag in the downloaded text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ManageAd : MonoBehaviour
{
	/// <summary>
	/// One ad entry. localtex comes from the inspector array, while picurl comes from the
	/// downloaded list; bDisplay false keeps the entry out of GetNextAd and GetDisplay.
	/// </summary>
	public class AdData
	{
		public string name = null;
		public string picurl = null;
		public string adurl = null;
		public Texture2D adtex = null;
		public Texture2D localtex = null;
		public bool bDisplay;
	}

	private int AdIndex = -1;
	/// <summary>
	/// Name of this game's own entry; GetNextAd and GetExistDisplay skip it, and it is sent as
	/// srcid in every built link.
	/// </summary>
	private string srcid = "air_attack";
	private string[] DestArray = new string[]{"bomb_expert", "feed_me", "unblock_car", "tomb_jewels", "all", "light_up", "3d_bowling", "darts_man", "bmx_monkey"};
	/// <summary>
	/// Read by index in Awake, so it needs at least as many slots as DestArray has names.
	/// </summary>
	public Texture2D[] LocalTex = new Texture2D[9];

	private string LocalDestUrl = "http://www.adserver.example/unity/from_gamead.php?";
	public List<AdData> AdList = new List<AdData>();
	public string xmlstr = string.Empty;

	public bool globladis = true;
	/// <summary>
	/// Index of the last pick, or -1 until a pick is made; all three pickers write it.
	/// </summary>
	private int DisplayIndex = -1;
	void Awake()
	{
		for(int i = 0; i < DestArray.Length; i ++)
		{
			AdData ad = new AdData();
			ad.name = DestArray[i];
			ad.picurl = string.Empty;
			// For example, the name bomb_expert gives LocalDestUrl +
			// "srcid=air_attack&destid=bomb_expert"; LocalDestUrl already ends with "?".
			ad.adurl = LocalDestUrl + "srcid=" + srcid + "&destid=" + ad.name;
			ad.localtex = LocalTex[i];
			ad.adtex = null;
			ad.bDisplay = true;

			AdList.Add(ad);
		}
	}

	void Start () 
	{
		DontDestroyOnLoad(this);
		globladis = true;
		StartCoroutine(ParseXml());
	}
	
	void Update () 
	{
	}

	/// <summary>
	/// Picks a random shown ad other than the last one and other than this game. When no such
	/// entry exists, gives the last one again if it is still shown, else -1.
	/// </summary>
	public int GetNextAd()
	{
		// This check runs first because the loop below ends only when a match exists; without it,
		// a list with no other shown entry would spin forever.
		if(!AdList.Exists(ad => ad.bDisplay && ad.name != srcid && AdList.IndexOf(ad) != DisplayIndex))
		{
			// Example: if only the entry at DisplayIndex 2 is shown, this returns 2 again; if that
			// entry is hidden too, it returns -1.
			return (DisplayIndex >= 0 && AdList[DisplayIndex].bDisplay) ? DisplayIndex : -1;
		}
		while(true)
		{
			int iRandom = UnityEngine.Random.Range(0, AdList.Count);
			if(iRandom != DisplayIndex && AdList[iRandom].bDisplay && AdList[iRandom].name != srcid)
			{
				DisplayIndex = iRandom;
				return iRandom;
			}
		}
	}

	/// <summary>
	/// Picks a random index among the first DestArray.Length entries, skipping only this game's
	/// name. Entries appended by ParseXml are never chosen here, bDisplay is not checked, and the
	/// pick is stored in DisplayIndex.
	/// </summary>
	public int GetExistDisplay()
	{
		while(true)
		{
			int iRandom = UnityEngine.Random.Range(0, DestArray.Length);
			if(AdList[iRandom].name != srcid)
			{
				DisplayIndex = iRandom;
				break;
			}
		}
		return DisplayIndex;
	}
	/// <summary>
	/// Unlike GetNextAd, this may repeat the last ad and may return this game's own entry. Gives -1
	/// if every entry is hidden.
	/// </summary>
	public int GetDisplay()
	{
		if(!AdList.Exists(ad => ad.bDisplay))
		{
			return -1;
		}
		while(true)
		{
			// Each try overwrites DisplayIndex, so the stored value always ends equal to the
			// returned index.
			DisplayIndex = UnityEngine.Random.Range(0, AdList.Count);
			if(AdList[DisplayIndex].bDisplay)
			{
				return DisplayIndex;
			}
		}
	}

	/// <summary>
	/// Linear search by exact name; the first match wins, and null means the name is not listed.
	/// </summary>
	private AdData FindAd(string name)
	{
		for(int i = 0; i < AdList.Count; i ++)
		{
			if(AdList[i].name == name)
			{
				return AdList[i];
			}
		}
		return null;
	}

	IEnumerator ParseXml()
	{
		WWW www = new WWW("http://gamead.adserver.example/web_ad/ad.xml");

		yield return www;
		// On a download error the coroutine yields one frame and ends, leaving AdList as Awake
		// built it.
		if(www.error != null)
		{
			yield return null;
		}
		else if(www.isDone)
		{
			xmlstr = www.text;
			if(xmlstr.Length <= 0)
			{
				yield break;
			}

			int posstart = 0;
			string glurl = string.Empty;
			// The text must contain this closing tag somewhere; otherwise nothing is parsed.
			if(xmlstr.IndexOf("</allavel>", posstart) < 0)
			{
				yield break;
			}
			posstart = 0;
			// These searches start at 0, so they read the first adurl and display tags in the
			// whole text, before any gamead block is handled.
			int pos1 = xmlstr.IndexOf("<adurl>", posstart);
			int pos2 = xmlstr.IndexOf("</adurl>", posstart);
			// 7 is the length of "<adurl>". For "<adurl>ab</adurl>", pos1 is 0 and pos2 is 9, so
			// Substring(7, 2) gives "ab"; the other tags use their own lengths the same way.
			glurl = xmlstr.Substring(pos1 + 7, pos2 - pos1 - 7);
			glurl = glurl.Trim();

			pos1 = xmlstr.IndexOf("<display>", posstart);
			pos2 = xmlstr.IndexOf("</display>", posstart);
			string tempgl = xmlstr.Substring(pos1 + 9, pos2 - pos1 - 9);
			tempgl = tempgl.Trim();
			// Any text containing false turns globladis off; the entries below are still parsed
			// either way.
			if(tempgl.IndexOf("false") >= 0)
			{
				globladis = false;
				yield return null;
			}
			else
			{
				globladis = true;
			}
			while(true)
			{
				// Finds the next gamead block at or after posstart; each tag read inside the loop
				// is the first one found after that block's start.
				posstart = xmlstr.IndexOf("<gamead>", posstart);
				if(posstart < 0)
				{
					break;
				}

				pos1 = xmlstr.IndexOf("<display>", posstart);
				pos2 = xmlstr.IndexOf("</display>", posstart);
				string display = xmlstr.Substring(pos1 + 9, pos2 - pos1 - 9);
				display = display.Trim();
			
				// Only the exact trimmed text true shows an entry; any other value goes to the
				// hide branch.
				if(display == "true")
				{
					pos1 = xmlstr.IndexOf("<name>", posstart);
					pos2 = xmlstr.IndexOf("</name>", posstart);
					string namestr = xmlstr.Substring(pos1 + 6, pos2 - pos1 - 6);
					namestr = namestr.Trim();

					// A shown entry naming this game is left out of AdList. posstart moves one
					// character past this block's start so the next search finds the following
					// block.
					if(namestr == srcid)
					{
						posstart ++;
						continue;
					}

					pos1 = xmlstr.IndexOf("<picurl>", posstart);
					pos2 = xmlstr.IndexOf("</picurl>", posstart);
					string picurl = xmlstr.Substring(pos1 + 8, pos2 - pos1 - 8);
					picurl = picurl.Trim();
			
					pos1 = xmlstr.IndexOf("<desturl>", posstart);
					pos2 = xmlstr.IndexOf("</desturl>", posstart);
					string urlstr = xmlstr.Substring(pos1 + 9, pos2 - pos1 - 9);
					urlstr = urlstr.Trim();
					// An empty desturl falls back to the global adurl, with this game's srcid and
					// the entry name as query values.
					if(urlstr.Length == 0)
					{
						urlstr = glurl + "?srcid=" + srcid + "&destid=" + namestr;
					}

					// Known names are updated in place and keep their localtex and bDisplay;
					// unknown names are appended with no local texture.
					AdData ad = FindAd(namestr);
					if(ad == null)
					{
						ad = new AdData();
						ad.name = namestr;
						ad.picurl = picurl;
						ad.adurl = urlstr;
						ad.localtex = null;
						ad.adtex = null;
						ad.bDisplay = true;
						AdList.Add(ad);
					}
					else
					{
						ad.adurl = urlstr;
						ad.adtex = null;
						ad.picurl = picurl;
					}
				}
				else
				{
					pos1 = xmlstr.IndexOf("<name>", posstart);
					pos2 = xmlstr.IndexOf("</name>", posstart);
					string namestr = xmlstr.Substring(pos1 + 6, pos2 - pos1 - 6);
					namestr = namestr.Trim();
					// Hiding touches only an entry already listed; hidden names that are not in
					// AdList are ignored.
					AdData ad = FindAd(namestr);
					if(ad != null)
					{
						ad.bDisplay = false;
					}
				}

				// Steps one character past the current gamead tag so the next IndexOf finds the
				// following block; the loop ends when no block is left.
				posstart ++;
			}
		}
		yield return null;
	}
}
