using UnityEngine;

/// <summary>
/// The player's weapons and the one in hand.
/// </summary>
public class WeaponController : MonoBehaviour
{
	public WeaponLauncher[] WeaponLists = new WeaponLauncher[0];
	public int CurrentWeapon = 0;
}
