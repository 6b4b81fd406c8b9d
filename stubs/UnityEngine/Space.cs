// Stand-in for the Unity engine (not Unity itself): vectors, a plain orthographic camera with one
// world unit to a pixel, box colliders and raycasts.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>From min to max, max excluded.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	/// <summary>Looks along +z; its position is the screen's centre.</summary>
	public class Camera : Behaviour
	{
		Vector3 Centre
		{
			get { return transform.position - new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position - Centre;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position + Centre;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Ray ray = new Ray();
			ray.origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
			return ray;
		}
	}

	/// <summary>Along +z, as the camera looks.</summary>
	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	/// <summary>A box of this size around its object's position.</summary>
	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		/// <summary>The nearest active box ahead of the ray on a layer in the mask, within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = distance;
			foreach(BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				Vector3 p = box.transform.position - ray.origin;
				if((layerMask & (1 << box.gameObject.layer)) != 0 && Math.Abs(p.x) <= box.size.x / 2 && Math.Abs(p.y) <= box.size.y / 2 && p.z >= 0 && p.z <= nearest)
				{
					nearest = p.z;
					hitInfo.transform = box.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}
}
