using UnityEngine;

/// <summary>
/// The player's progress, kept across level loads: each level's state and stars, saved in
/// PlayerPrefs, and the level chosen to play.
/// </summary>
public class ManData : MonoBehaviour
{
	public class LevelData
	{
		// 1: unlocked.
		public int State = 0;
		public int Star = 0;
	}

	public int MaxLevel = 5;
	public int CurrentLevel = 0;
	LevelData[] Levels;

	void Awake()
	{
		DontDestroyOnLoad(this);
		Levels = new LevelData[MaxLevel];
		for(int i = 0; i < MaxLevel; i ++)
		{
			Levels[i] = new LevelData();
			// Level 0 is unlocked from the first start.
			Levels[i].State = PlayerPrefs.GetInt("State" + i, i == 0 ? 1 : 0);
			Levels[i].Star = PlayerPrefs.GetInt("Star" + i, 0);
		}
	}

	public int GetCurrentLevel()
	{
		return CurrentLevel;
	}

	public LevelData GetLD(int i)
	{
		return Levels[i];
	}

	/// <summary>
	/// Unlocks the level step after the current one, where there is one.
	/// </summary>
	public void UnlockLevel(int step)
	{
		if(CurrentLevel + step < MaxLevel)
		{
			Levels[CurrentLevel + step].State = 1;
		}
	}

	public void SaveAllData()
	{
		for(int i = 0; i < MaxLevel; i ++)
		{
			PlayerPrefs.SetInt("State" + i, Levels[i].State);
			PlayerPrefs.SetInt("Star" + i, Levels[i].Star);
		}
		PlayerPrefs.Save();
	}
}
