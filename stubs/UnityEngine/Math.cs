// Stand-in for the Unity engine's math types: only what the scripts, the example and the tests call.
using SN = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => default;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal SN.Vector3 n => new(x, y, z);
		internal static Vector3 V(SN.Vector3 v) => new(v.X, v.Y, v.Z);
		public static Vector3 zero => default;
		public static Vector3 one => new(1, 1, 1);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 forward => new(0, 0, 1);
		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, where Unity throws for an index
		/// outside 0 to 2.
		/// </summary>
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		/// <summary>
		/// A zero vector normalizes to NaN components here, because System.Numerics divides by its
		/// zero length. Unity returns the zero vector for one too small to normalize.
		/// </summary>
		public Vector3 normalized => V(SN.Vector3.Normalize(n));
		public void Normalize() => this = normalized;
		public static float Dot(Vector3 a, Vector3 b) => SN.Vector3.Dot(a.n, b.n);
		public static Vector3 Scale(Vector3 a, Vector3 b) => V(a.n * b.n);
		public static Vector3 operator +(Vector3 a, Vector3 b) => V(a.n + b.n);
		public static Vector3 operator -(Vector3 a, Vector3 b) => V(a.n - b.n);
		public static Vector3 operator -(Vector3 a) => V(-a.n);
		public static Vector3 operator *(Vector3 a, float f) => V(a.n * f);
		public static Vector3 operator *(float f, Vector3 a) => V(a.n * f);
		public static Vector3 operator /(Vector3 a, float f) => V(a.n / f);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Vector4(Vector3 v) => new(v.x, v.y, v.z, 0);
		public static float Dot(Vector4 a, Vector4 b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		public static Vector4 operator *(Vector4 a, float f) => new(a.x * f, a.y * f, a.z * f, a.w * f);
	}

	public struct Quaternion {
		internal SN.Quaternion q;
		Quaternion(SN.Quaternion q) { this.q = q; }
		public static Quaternion identity => new(SN.Quaternion.Identity);
		// Unity's order: about z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z) => new(R(SN.Vector3.UnitY, y) * R(SN.Vector3.UnitX, x) * R(SN.Vector3.UnitZ, z));
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		static SN.Quaternion R(SN.Vector3 axis, float deg) => SN.Quaternion.CreateFromAxisAngle(axis, deg * Mathf.PI / 180);
		/// <summary>
		/// A forward that is zero, or points straight up or down, makes the cross product with up
		/// zero, so this gives NaN. Unity still returns a usable rotation there.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward) {
			SN.Vector3 f = SN.Vector3.Normalize(forward.n), r = SN.Vector3.Normalize(SN.Vector3.Cross(SN.Vector3.UnitY, f)), u = SN.Vector3.Cross(f, r);
			return new(SN.Quaternion.CreateFromRotationMatrix(new SN.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
		public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.V(SN.Vector3.Transform(v.n, a.q));
	}

	// Column vectors as in Unity; [i] runs down the columns (row i % 4, column i / 4).
	public struct Matrix4x4 {
		internal SN.Matrix4x4 m;
		public float this[int i] { get => m[i % 4, i / 4]; set => m[i % 4, i / 4] = value; }
		public Matrix4x4 inverse { get { SN.Matrix4x4.Invert(m, out var r); return new() { m = r }; } }
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new() { m = a.m * b.m };
		public static Vector4 operator *(Matrix4x4 a, Vector4 v) {
			var r = SN.Vector4.Transform(new SN.Vector4(v.x, v.y, v.z, v.w), SN.Matrix4x4.Transpose(a.m));
			return new(r.X, r.Y, r.Z, r.W);
		}
		public Vector3 MultiplyPoint(Vector3 p) { var r = this * new Vector4(p.x, p.y, p.z, 1); return new Vector3(r.x, r.y, r.z) / r.w; }
		public Vector3 MultiplyVector(Vector3 v) { var r = this * (Vector4)v; return new(r.x, r.y, r.z); }
	}

	public static class Mathf {
		public const float PI = System.MathF.PI;
		public const float Infinity = float.PositiveInfinity;
		public static float Sign(float f) => f >= 0 ? 1 : -1;
	}
}
