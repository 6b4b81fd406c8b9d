using UnityEngine;

/// <summary>
/// Counts the enemies shot down in the level.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Menu is none of GameUI's modes, so PlayInfo waits on it until the win shows.
	/// </summary>
	public enum GameMode
	{
		Menu = 4
	}

	public int Killed = 0;
}
