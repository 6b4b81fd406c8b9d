using UnityEngine;

/// <summary>
/// The armour left on its object.
/// </summary>
public class DamageManager : MonoBehaviour
{
	public int HP = 100;
}
