// Stand-in for the Unity engine, not Unity's code: vectors, maths, time and random numbers.
namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;
		public static Vector2 up { get { return new Vector2(0, 1); } }

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator -(Vector2 v) {
			return new Vector2(-v.x, -v.y);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y) : this(x, y, 0) {
		}

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		/// <summary>
		/// Moves current straight toward target by at most maxDistanceDelta, never past it.
		/// </summary>
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float distance = Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			if(distance <= maxDistanceDelta || distance == 0) {
				return target;
			}
			float f = maxDistanceDelta / distance;
			return new Vector3(current.x + d.x * f, current.y + d.y * f, current.z + d.z * f);
		}

		public override string ToString() {
			return string.Format("({0:F2}, {1:F2})", x, y);
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return System.Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max) {
			return System.Math.Clamp(value, min, max);
		}

		public static float Sqrt(float f) {
			return (float)System.Math.Sqrt(f);
		}

		public static int FloorToInt(float f) {
			return (int)System.Math.Floor(f);
		}
	}

	/// <summary>
	/// deltaTime is the host's frame in game time, scaled by timeScale; unscaledTime is real time.
	/// </summary>
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}
}
