using UnityEngine;

/// <summary>
/// One weapon: its icon and ammo; ReloadingProcess runs down to 0 while it reloads.
/// </summary>
public class WeaponLauncher
{
	public Texture2D Icon;
	public int Ammo;
	public float ReloadingProcess;
	public bool InfinityAmmo;
}
