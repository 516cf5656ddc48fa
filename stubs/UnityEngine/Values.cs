// Stand-in for Unity's value types and small engine types that the scripts name: Vector3,
// Quaternion (kept as Euler angles), Color, Rect, AudioClip, BoxCollider2D, Camera, KeyCode,
// SleepTimeout and the editor attributes. Plain data; nothing is drawn or played.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		/// <summary>
		/// Unlike Unity's Vector3.Lerp, which clamps t to between 0 and 1, this stub does not
		/// clamp, so a t of 2 from zero to one gives (2, 2, 2).
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color yellow { get { return new Color(1f, 0.92f, 0.016f); } }
		public static Color green { get { return new Color(0f, 1f, 0f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public static bool operator ==(Rect a, Rect b)
		{
			return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		}

		public static bool operator !=(Rect a, Rect b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Rect r && r == this;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, width, height);
		}
	}

	public class AudioClip : Object
	{
	}

	public class BoxCollider2D : Behaviour
	{
	}

	/// <summary>The world is the screen here: a point's screen position is its world position.</summary>
	public class Camera : Behaviour
	{
		private static Camera mainCamera;

		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize = 1f;

		/// <summary>
		/// Unity's Camera.main is read-only and finds the first enabled camera tagged MainCamera;
		/// here it is a plain static that tests set by hand, and it stays null until they do.
		/// </summary>
		public static Camera main
		{
			get { return mainCamera; }
			set { mainCamera = value; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
