// Stand-in for the Unity engine: vector, rotation, colour and random maths.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
	}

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
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public float magnitude { get { return (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				if (m > 1E-05f) return this / m;
				return zero;
			}
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 diff = target - current;
			float m = diff.magnitude;
			if (m <= maxDistanceDelta || m == 0f) return target;
			return current + diff / m * maxDistanceDelta;
		}

		// Spherical interpolation of the directions, linear interpolation of the lengths.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			double lenA = Math.Sqrt((double)a.x * a.x + (double)a.y * a.y + (double)a.z * a.z);
			double lenB = Math.Sqrt((double)b.x * b.x + (double)b.y * b.y + (double)b.z * b.z);
			if (lenA < 1E-06 || lenB < 1E-06) return Lerp(a, b, t);

			double ax = a.x / lenA, ay = a.y / lenA, az = a.z / lenA;
			double bx = b.x / lenB, by = b.y / lenB, bz = b.z / lenB;
			double dot = ax * bx + ay * by + az * bz;
			if (dot > 1.0) dot = 1.0;
			if (dot < -1.0) dot = -1.0;
			double len = lenA + (lenB - lenA) * t;
			double theta = Math.Acos(dot);

			double rx, ry, rz;
			if (theta < 1E-06)
			{
				rx = ax + (bx - ax) * t;
				ry = ay + (by - ay) * t;
				rz = az + (bz - az) * t;
			}
			else if (Math.PI - theta < 1E-06)
			{
				// Opposite directions: rotate about any axis perpendicular to a.
				double px, py, pz;
				if (Math.Abs(ax) < 0.9) { px = 0; py = az; pz = -ay; }     // a x right
				else { px = -az; py = 0; pz = ax; }                          // a x up
				double pl = Math.Sqrt(px * px + py * py + pz * pz);
				px /= pl; py /= pl; pz /= pl;
				// Rodrigues rotation of a about p (perpendicular, so the dot term vanishes).
				double ang = theta * t;
				double c = Math.Cos(ang), s = Math.Sin(ang);
				double cx = py * az - pz * ay, cy = pz * ax - px * az, cz = px * ay - py * ax;
				rx = ax * c + cx * s;
				ry = ay * c + cy * s;
				rz = az * c + cz * s;
			}
			else
			{
				double sinTheta = Math.Sin(theta);
				double wa = Math.Sin((1.0 - t) * theta) / sinTheta;
				double wb = Math.Sin(t * theta) / sinTheta;
				rx = ax * wa + bx * wb;
				ry = ay * wa + by * wb;
				rz = az * wa + bz * wb;
			}
			double rl = Math.Sqrt(rx * rx + ry * ry + rz * rz);
			if (rl < 1E-12) return Lerp(a, b, t);
			double k = len / rl;
			return new Vector3((float)(rx * k), (float)(ry * k), (float)(rz * k));
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return (a - b).sqrMagnitude < 9.99999944E-11f;
		}

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (!(other is Vector3)) return false;
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Euler angles in degrees, each in [0, 360); rotation order Z, then X, then Y.
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
				if (n < 1E-12) return Vector3.zero;
				qx /= n; qy /= n; qz /= n; qw /= n;

				// Rotation matrix entries (R = Ry * Rx * Rz).
				double r00 = 1.0 - 2.0 * (qy * qy + qz * qz);
				double r01 = 2.0 * (qx * qy - qw * qz);
				double r02 = 2.0 * (qx * qz + qw * qy);
				double r10 = 2.0 * (qx * qy + qw * qz);
				double r11 = 1.0 - 2.0 * (qx * qx + qz * qz);
				double r12 = 2.0 * (qy * qz - qw * qx);
				double r22 = 1.0 - 2.0 * (qx * qx + qy * qy);

				double sx = -r12;
				double ex, ey, ez;
				if (sx >= 0.9999999)
				{
					ex = Math.PI / 2.0;
					ey = Math.Atan2(r01, r00);
					ez = 0.0;
				}
				else if (sx <= -0.9999999)
				{
					ex = -Math.PI / 2.0;
					ey = Math.Atan2(-r01, r00);
					ez = 0.0;
				}
				else
				{
					ex = Math.Asin(sx);
					ey = Math.Atan2(r02, r22);
					ez = Math.Atan2(r10, r11);
				}
				return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
			}
		}

		static float Wrap360(double radians)
		{
			double d = radians * (180.0 / Math.PI);
			d %= 360.0;
			if (d < 0.0) d += 360.0;
			float f = (float)d;
			if (f >= 360f || f < 0f) f = 0f;
			return f;
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * (Math.PI / 360.0), hy = y * (Math.PI / 360.0), hz = z * (Math.PI / 360.0);
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			// qY * qX * qZ
			// qY * qX = (cy*sx, sy*cx, -sy*sx, cy*cx)
			double ax = cy * sx, ay = sy * cx, az = -sy * sx, aw = cy * cx;
			// (a) * (0, 0, sz, cz)
			double rx = ax * cz + ay * sz;
			double ry = ay * cz - ax * sz;
			double rz = aw * sz + az * cz;
			double rw = aw * cz - az * sz;
			return new Quaternion((float)rx, (float)ry, (float)rz, (float)rw);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			double ax = a.x, ay = a.y, az = a.z, aw = a.w;
			double bx = b.x, by = b.y, bz = b.z, bw = b.w;
			double na = Math.Sqrt(ax * ax + ay * ay + az * az + aw * aw);
			double nb = Math.Sqrt(bx * bx + by * by + bz * bz + bw * bw);
			if (na < 1E-12 || nb < 1E-12) return identity;
			ax /= na; ay /= na; az /= na; aw /= na;
			bx /= nb; by /= nb; bz /= nb; bw /= nb;
			double dot = ax * bx + ay * by + az * bz + aw * bw;
			if (dot < 0.0)
			{
				dot = -dot;
				bx = -bx; by = -by; bz = -bz; bw = -bw;
			}
			double wa, wb;
			if (dot > 0.9999995)
			{
				wa = 1.0 - t;
				wb = t;
			}
			else
			{
				double theta = Math.Acos(dot);
				double s = Math.Sin(theta);
				wa = Math.Sin((1.0 - t) * theta) / s;
				wb = Math.Sin(t * theta) / s;
			}
			double rx = ax * wa + bx * wb, ry = ay * wa + by * wb, rz = az * wa + bz * wb, rw = aw * wa + bw * wb;
			double rn = Math.Sqrt(rx * rx + ry * ry + rz * rz + rw * rw);
			return new Quaternion((float)(rx / rn), (float)(ry / rn), (float)(rz / rn), (float)(rw / rn));
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Dot(a, b);
			if (dot > 0.999999f) return 0f;
			float d = Math.Min(Math.Abs(dot), 1f);
			return (float)(Math.Acos(d) * 2.0 * (180.0 / Math.PI));
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double ax = axis.x, ay = axis.y, az = axis.z;
			double len = Math.Sqrt(ax * ax + ay * ay + az * az);
			if (len < 1E-12) return identity;
			double half = angle * (Math.PI / 360.0);
			double s = Math.Sin(half) / len;
			return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n <= 0f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			double fx = forward.x, fy = forward.y, fz = forward.z;
			double fl = Math.Sqrt(fx * fx + fy * fy + fz * fz);
			if (fl < 1E-12) return identity;
			fx /= fl; fy /= fl; fz /= fl;

			// right = up x forward
			double ux = upwards.x, uy = upwards.y, uz = upwards.z;
			double rx = uy * fz - uz * fy;
			double ry = uz * fx - ux * fz;
			double rz = ux * fy - uy * fx;
			double rl = Math.Sqrt(rx * rx + ry * ry + rz * rz);
			if (rl < 1E-9)
			{
				// Up is parallel to forward: shortest rotation taking (0,0,1) onto forward.
				return FromTo(fx, fy, fz);
			}
			rx /= rl; ry /= rl; rz /= rl;
			// up' = forward x right
			double vx = fy * rz - fz * ry;
			double vy = fz * rx - fx * rz;
			double vz = fx * ry - fy * rx;
			return FromMatrix(rx, vx, fx, ry, vy, fy, rz, vz, fz);
		}

		static Quaternion FromTo(double fx, double fy, double fz)
		{
			// From (0,0,1) to (fx,fy,fz); axis = forward x f = (-fy, fx, 0).
			double dot = fz;
			if (dot < -0.999999) return new Quaternion(0f, 1f, 0f, 0f);
			double ax = -fy, ay = fx, az = 0.0, aw = 1.0 + dot;
			double n = Math.Sqrt(ax * ax + ay * ay + az * az + aw * aw);
			return new Quaternion((float)(ax / n), (float)(ay / n), (float)(az / n), (float)(aw / n));
		}

		// Matrix given by rows: m00 m01 m02 / m10 m11 m12 / m20 m21 m22.
		static Quaternion FromMatrix(double m00, double m01, double m02, double m10, double m11, double m12, double m20, double m21, double m22)
		{
			double qx, qy, qz, qw;
			double trace = m00 + m11 + m22;
			if (trace > 0.0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
			return new Quaternion((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v' = v + 2w (u x v) + 2 u x (u x v), with u = (x, y, z)
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion)) return false;
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}

	public sealed class Mathf
	{
		private Mathf() { }

		public const float Deg2Rad = 0.0174532924f;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0f) return 0f;
			if (value > 1f) return 1f;
			return value;
		}

		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Clamp01(t);
		}

		public static float Min(params float[] values)
		{
			// An empty or null array gives 0 in this stub; Unity also returns 0 for an empty array
			// but throws on a null one.
			if (values == null || values.Length == 0) return 0f;
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] < m) m = values[i];
			return m;
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Sign(target - current) * maxDelta;
		}

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}

		public static float Repeat(float t, float length)
		{
			return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
		}

		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

		public static bool operator ==(Color lhs, Color rhs)
		{
			float dr = lhs.r - rhs.r, dg = lhs.g - rhs.g, db = lhs.b - rhs.b, da = lhs.a - rhs.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
		}

		public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }

		public override bool Equals(object other)
		{
			if (!(other is Color)) return false;
			Color c = (Color)other;
			return r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		}

		public override int GetHashCode()
		{
			return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect
	{
		float m_X;
		float m_Y;
		float m_Width;
		float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_X = x;
			m_Y = y;
			m_Width = width;
			m_Height = height;
		}

		/// <summary>
		/// These properties are read-only in this stub, while Unity's Rect lets x, y, width and
		/// height be set.
		/// </summary>
		public float x { get { return m_X; } }
		public float y { get { return m_Y; } }
		public float width { get { return m_Width; } }
		public float height { get { return m_Height; } }

		public float xMin { get { return m_X; } }
		public float yMin { get { return m_Y; } }
		public float xMax { get { return m_X + m_Width; } }
		public float yMax { get { return m_Y + m_Height; } }

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
	}

	public struct Bounds
	{
		Vector3 m_Size;

		/// <summary>
		/// The center argument is dropped and only the size is kept, unlike Unity's Bounds, which
		/// stores the center as well.
		/// </summary>
		public Bounds(Vector3 center, Vector3 size)
		{
			m_Size = size;
		}

		public Vector3 size { get { return m_Size; } }
	}

	public sealed class Random
	{
		private Random() { }

		static System.Random rng = new System.Random();

		// Uniform in [0, 1], both ends included.
		public static float value
		{
			get { return rng.Next(0, 16777217) / 16777216f; }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Returns a value in [min, max); min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return rng.Next(min, max);
		}
	}
}
