using UnityEngine;

/// <summary>
/// The level choice on the menu: steps ManData's current level, which PlayGame then plays.
/// </summary>
public class SmallControl : MonoBehaviour
{
	public void ClickLeft()
	{
		StepLevel(-1);
	}

	public void ClickRight()
	{
		StepLevel(1);
	}

	// Stays within the levels and never lands on a locked one.
	void StepLevel(int step)
	{
		ManData MD = (ManData)GameObject.FindGameObjectWithTag("data").GetComponent(typeof(ManData));
		int lev = MD.GetCurrentLevel() + step;
		if(lev >= 0 && lev < MD.MaxLevel && MD.GetLD(lev).State == 1)
		{
			MD.CurrentLevel = lev;
		}
	}
}
