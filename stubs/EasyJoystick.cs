// Stand-in for the EasyJoystick touch control (not EasyJoystick itself): its size and place only.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public float zoneRadius = 100;
	public float deadZone = 20;
	public float TouchSize = 70;
	public Vector2 joystickPosition;
}
