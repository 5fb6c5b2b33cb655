// Stand-in of the Unity engine: vectors, rotations, colours, curves and random numbers, written from
// this project's callers. Rotations go through System.Numerics in Unity's left-handed, Z-X-Y Euler order.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
		public static Vector2 Scale (Vector2 a, Vector2 b) => new Vector2 (a.x * b.x, a.y * b.y);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator * (Vector2 a, float f) => new Vector2 (a.x * f, a.y * f);
		public static Vector2 operator / (Vector2 a, float f) => new Vector2 (a.x / f, a.y / f);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, and it cannot be set; Unity throws
		/// IndexOutOfRangeException outside 0 to 2 and allows setting.
		/// </summary>
		public float this [int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 ProjectOnPlane (Vector3 v, Vector3 normal)
		{
			Vector3 n = normal.normalized;
			return v - n * (v.x * n.x + v.y * n.y + v.z * n.z);
		}
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		public static Vector3 operator * (float f, Vector3 a) => a * f;
		public static Vector3 operator / (Vector3 a, float f) => new Vector3 (a.x / f, a.y / f, a.z / f);
		internal N.Vector3 Num => new N.Vector3 (x, y, z);
		internal static Vector3 From (N.Vector3 v) => new Vector3 (v.X, v.Y, v.Z);
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		const float Rad = MathF.PI / 180f;
		N.Quaternion Num => new N.Quaternion (x, y, z, w);
		static Quaternion From (N.Quaternion q) => new Quaternion (q.X, q.Y, q.Z, q.W);

		public static Quaternion Euler (float x, float y, float z) => From (N.Quaternion.CreateFromYawPitchRoll (y * Rad, x * Rad, z * Rad));
		public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);
		public static Quaternion AngleAxis (float angle, Vector3 axis) => From (N.Quaternion.CreateFromAxisAngle (N.Vector3.Normalize (axis.Num), angle * Rad));
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) => From (N.Quaternion.Lerp (a.Num, b.Num, Mathf.Clamp (t, 0f, 1f)));
		public static Quaternion Inverse (Quaternion q) => From (N.Quaternion.Inverse (q.Num));
		public static Quaternion LookRotation (Vector3 forward)
		{
			Vector3 f = forward.normalized;
			return Euler (-MathF.Asin (Math.Clamp (f.y, -1f, 1f)) / Rad, MathF.Atan2 (f.x, f.z) / Rad, 0f);
		}
		/// <summary>Angles in degrees, each from 0 to 360, that Euler turns back into this rotation.</summary>
		public Vector3 eulerAngles
		{
			get {
				float pitch = MathF.Asin (Math.Clamp (2f * (w * x - y * z), -1f, 1f));
				float yaw = MathF.Atan2 (2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
				float roll = MathF.Atan2 (2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				return new Vector3 (Degrees (pitch), Degrees (yaw), Degrees (roll));
			}
		}
		static float Degrees (float radians) => (radians / Rad % 360f + 360f) % 360f;
		public static Quaternion operator * (Quaternion a, Quaternion b) => From (a.Num * b.Num);
		public static Vector3 operator * (Quaternion q, Vector3 v) => Vector3.From (N.Vector3.Transform (v.Num, q.Num));
		/// <summary>
		/// Prints Euler angles here, whereas Unity's Quaternion.ToString prints the x, y, z and w
		/// components.
		/// </summary>
		public override string ToString () => eulerAngles.ToString ();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color (1, 0, 0, 1);
		public static Color white => new Color (1, 1, 1, 1);
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
	}

	public static class Mathf
	{
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0f, 1f);
		public static int RoundToInt (float f) => (int)Math.Round (f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		/// <summary>An int from min up to, not including, max.</summary>
		public static int Range (int min, int max) => min < max ? random.Next (min, max) : min;
		/// <summary>
		/// NextDouble never reaches 1, so max is never returned here, whereas Unity's float Range
		/// may return max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
		public static float value => (float)random.NextDouble ();
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct Keyframe
	{
		public float time, value;
		public Keyframe (float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Keys with flat tangents: between two keys the value eases in and out.</summary>
	public class AnimationCurve
	{
		readonly Keyframe[] keys;
		public WrapMode preWrapMode, postWrapMode;
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate (float t)
		{
			float start = keys [0].time, length = keys [keys.Length - 1].time - start;
			WrapMode mode = t < start ? preWrapMode : postWrapMode;
			if (length > 0f && (t < start || t > start + length)) {
				float u = (t - start) / length;
				if (mode == WrapMode.Loop)
					t = start + (u - MathF.Floor (u)) * length;
				else if (mode == WrapMode.PingPong) {
					float m = u - 2f * MathF.Floor (u / 2f);
					t = start + (m <= 1f ? m : 2f - m) * length;
				}
			}
			if (t <= start) return keys [0].value;
			int i = 1;
			while (i < keys.Length - 1 && keys [i].time < t) i++;
			Keyframe a = keys [i - 1], b = keys [i];
			float s = Mathf.Clamp ((t - a.time) / (b.time - a.time), 0f, 1f);
			return a.value + (b.value - a.value) * s * s * (3f - 2f * s);
		}
	}
}
