//Stands in for the Unity engine's math types
namespace UnityEngine
{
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

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp(t, 0, 1);
		}

		/// <summary>
		/// Internal in this stub, so scripts cannot call it, whereas Unity's Vector3.Dot is public.
		/// </summary>
		internal static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	//A rotation kept as its Euler angles in degrees, applied about z, then x, then y
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			point = Turn(point.x, point.y, rotation.eulerAngles.z, point.z, (a, b, c) => new Vector3(a, b, c));
			point = Turn(point.y, point.z, rotation.eulerAngles.x, point.x, (a, b, c) => new Vector3(c, a, b));
			return Turn(point.z, point.x, rotation.eulerAngles.y, point.y, (a, b, c) => new Vector3(b, c, a));
		}

		static Vector3 Turn(float a, float b, float degrees, float c, Func<float, float, float, Vector3> build)
		{
			double radians = degrees * Math.PI / 180;
			return build((float)(a * Math.Cos(radians) - b * Math.Sin(radians)), (float)(a * Math.Sin(radians) + b * Math.Cos(radians)), c);
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return Math.Max(min, Math.Min(max, value));
		}

		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp(t, 0, 1);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		//The max is left out
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}
}
