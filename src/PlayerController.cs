using UnityEngine;

/// <summary>
/// The player's plane; it takes input only while Active.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public bool Active = true;
}
