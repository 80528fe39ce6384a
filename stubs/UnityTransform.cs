// Stand-in for Unity's transforms, vectors, rotations and physics queries (UnityEngine): local
// pose under a parent, world pose, Translate, Rotate and LookAt; sphere and box colliders in world
// space, Physics.Raycast and the overlap test the trigger events use. Boxes stay axis-aligned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		internal static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		// Unity's order: about z, then x, then y (degrees).
		public static Quaternion Euler(Vector3 euler) => Axis(0, 1, 0, euler.y) * Axis(1, 0, 0, euler.x) * Axis(0, 0, 1, euler.z);

		static Quaternion Axis(float x, float y, float z, float degrees)
		{
			float s = MathF.Sin(degrees * MathF.PI / 360), c = MathF.Cos(degrees * MathF.PI / 360);
			return new Quaternion(x * s, y * s, z * s, c);
		}

		public Vector3 eulerAngles => new Vector3(
			Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

		static float Degrees(float radians) => (radians * 180 / MathF.PI % 360 + 360) % 360;
	}

	/// <summary>
	/// Space has only Self in this stub, and Rotate ignores its argument. Unity's Space also has
	/// World, which turns the object about world axes.
	/// </summary>
	public enum Space { Self }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		// Keeps the world pose.
		public Transform parent
		{
			get => up;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (up is null) Engine.roots.Remove(gameObject); else up.children.Remove(this);
				up = value;
				if (up is null) Engine.roots.Add(gameObject); else up.children.Add(this);
				localScale = up is null ? s : Vector3.Divide(s, up.lossyScale);
				position = p;
				rotation = r;
			}
		}

		public int childCount => children.Count;
		public int GetChildCount() => children.Count;
		public Transform GetChild(int index) => children[index];
		internal Vector3 lossyScale => up is null ? localScale : Vector3.Scale(up.lossyScale, localScale);

		public Vector3 position
		{
			get => up is null ? localPosition : up.position + up.rotation * Vector3.Scale(up.lossyScale, localPosition);
			set => localPosition = up is null ? value : Vector3.Divide(Quaternion.Inverse(up.rotation) * (value - up.position), up.lossyScale);
		}

		public Quaternion rotation
		{
			get => up is null ? localRotation : up.rotation * localRotation;
			set => localRotation = up is null ? value : Quaternion.Inverse(up.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;

		public void Translate(Vector3 translation) => position += rotation * translation;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => localRotation = localRotation * Quaternion.Euler(eulers);

		// Forward at the point, up kept upright.
		public void LookAt(Vector3 worldPosition)
		{
			var d = worldPosition - position;
			rotation = Quaternion.Euler(new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI));
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction * (1 / direction.magnitude); }
	}

	/// <summary>
	/// Only the collider is filled in here. Unity's RaycastHit also reports the hit point, normal
	/// and distance.
	/// </summary>
	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal float Size => MathF.Max(MathF.Abs(transform.lossyScale.x), MathF.Max(MathF.Abs(transform.lossyScale.y), MathF.Abs(transform.lossyScale.z)));
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float R => radius * Size;
	}

	/// <summary>
	/// The box is always centred on its transform, because this stub has no center offset. Unity's
	/// BoxCollider and SphereCollider both have one.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal Vector3 Half
		{
			get
			{
				var s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				return new Vector3(MathF.Abs(s.x), MathF.Abs(s.y), MathF.Abs(s.z));
			}
		}
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> Colliders() => Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

		// The nearest enabled collider on the ray.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default;
			float best = float.MaxValue;
			foreach (var c in Colliders())
			{
				float t = Cast(ray, c);
				if (t >= 0 && t < best)
				{
					best = t;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider is object;
		}

		static float Cast(Ray ray, Collider c)
		{
			var o = ray.origin - c.transform.position;
			if (c is SphereCollider sphere)
			{
				float b = Vector3.Dot(o, ray.direction), disc = b * b - Vector3.Dot(o, o) + sphere.R * sphere.R;
				return disc < 0 ? -1 : -b - MathF.Sqrt(disc);
			}
			var half = ((BoxCollider)c).Half;
			float near = float.MinValue, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (MathF.Abs(ray.direction[i]) < 1e-6f)
				{
					if (MathF.Abs(o[i]) > half[i]) return -1;
					continue;
				}
				float t1 = (-half[i] - o[i]) / ray.direction[i], t2 = (half[i] - o[i]) / ray.direction[i];
				near = MathF.Max(near, MathF.Min(t1, t2));
				far = MathF.Min(far, MathF.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}

		internal static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider s1 && b is SphereCollider s2)
				return Vector3.Distance(a.transform.position, b.transform.position) < s1.R + s2.R;
			if (a is BoxCollider b1 && b is BoxCollider b2)
			{
				Vector3 d = a.transform.position - b.transform.position, h = b1.Half + b2.Half;
				return MathF.Abs(d.x) < h.x && MathF.Abs(d.y) < h.y && MathF.Abs(d.z) < h.z;
			}
			var sphere = a as SphereCollider ?? (SphereCollider)b;
			var box = a as BoxCollider ?? (BoxCollider)b;
			Vector3 p = sphere.transform.position, centre = box.transform.position, half = box.Half;
			var nearest = new Vector3(Math.Clamp(p.x, centre.x - half.x, centre.x + half.x), Math.Clamp(p.y, centre.y - half.y, centre.y + half.y), Math.Clamp(p.z, centre.z - half.z, centre.z + half.z));
			return Vector3.Distance(p, nearest) < sphere.R;
		}
	}
}
