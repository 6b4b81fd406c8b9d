using UnityEngine;

/// <summary>
/// The level's panel state; PlayInfo shows the HUD or a panel from Mode.
/// </summary>
public class GameUI : MonoBehaviour
{
	public enum GameMode
	{
		Game = 0,
		Pause,
		Over,
		AD
	}

	public int Mode = (int)GameMode.Game;

	void Start()
	{
		// A level starts in play with time running, also after a win or a pause froze it.
		Time.timeScale = 1;
	}
}
