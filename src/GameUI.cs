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
}
