// Stand-in for the rest of the Unity engine (UnityEngine) that the game calls: components, math, time, input,
// preferences, audio, GUI and Social. Plain: values are kept or printed, nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float mass = 1;

		public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z) / mass;
	}

	// A sphere of the radius the host sets.
	public class Collider : Component
	{
		/// <summary>
		/// Any overlap with a Rigidbody on either side counts as a trigger here; Unity sends
		/// OnTriggerEnter only when one of the colliders is a trigger.
		/// </summary>
		public float radius = 0.5f;
	}

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
		static float HalfHeight => MathF.Tan(MathF.PI / 6);

		// Looks along +Z from its position, with a 60 degree vertical field of view.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = HalfHeight * p.z / (Screen.height / 2f);
			return transform.position + new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
		}

		public Ray ScreenPointToRay(Vector3 p) =>
			new Ray(transform.position, (ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position).normalized);
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
		public void SetMatrix(string name, Matrix4x4 matrix) => matrices[name] = matrix;
		public Matrix4x4 GetMatrix(string name) => matrices[name];
	}

	public class AudioClip : Object { }

	public class Font : Object { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) =>
			Debug.Log("Audio: " + clip.name + " at volume " + volume * AudioListener.volume);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup, timeScale = 1;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool down;
		/// <summary>
		/// Only the left button can be pressed here; any other button always gives false.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed here, whereas Unity reports the real window size.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random(0);
		/// <summary>
		/// NextDouble is below 1, so max is reached only through float rounding; Unity's float
		/// Range includes max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
		public static int Range(int min, int max) => generator.Next(min, max);

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1);
				return v;
			}
		}
	}

	public static class Mathf
	{
		public static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Engine.Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs are kept in memory and cleared by Engine.Reset; Unity saves them between runs.
		/// </summary>
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	// The labels of the last frame, for the host to show.
	public static class GUI
	{
		public static readonly List<string> labels = new List<string>();
		/// <summary>
		/// Position and style are ignored here; only the text is kept.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public GUIStyleState normal;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	// Sign-in and leaderboards: the local user signs in at once, and what is reported is kept and printed.
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static Leaderboard CreateLeaderboard() => new Leaderboard();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Debug.Log("Social: score " + score + " reported");
			callback(true);
		}

		public static void ReportProgress(string achievement, double percent, Action<bool> callback)
		{
			progress[achievement] = percent;
			Debug.Log("Social: achievement " + achievement + " at " + percent + "%");
			callback(true);
		}

		public static void ShowLeaderboardUI() => Debug.Log("Leaderboard: " + string.Join(", ", scores.Values));
	}

	public class LocalUser
	{
		public void Authenticate(Action<bool> callback) => callback(true);
	}

	public class Leaderboard
	{
		public string id;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		/// <summary>
		/// A zero vector gives NaN components here, whereas Unity returns the zero vector.
		/// </summary>
		public Vector3 normalized => this / magnitude;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public static Vector3 operator /(Vector3 a, float k) => new Vector3(a.x / k, a.y / k, a.z / k);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity => new Quaternion { w = 1 };

		// Rotates about Z, then X, then Y, in degrees.
		public static Quaternion Euler(float x, float y, float z)
		{
			float h = MathF.PI / 360;
			float cx = MathF.Cos(x * h), sx = MathF.Sin(x * h), cy = MathF.Cos(y * h), sy = MathF.Sin(y * h);
			float cz = MathF.Cos(z * h), sz = MathF.Sin(z * h);
			return new Quaternion
			{
				x = cy * sx * cz + sy * cx * sz,
				y = sy * cx * cz - cy * sx * sz,
				z = cy * cx * sz - sy * sx * cz,
				w = cy * cx * cz + sy * sx * sz
			};
		}
	}

	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

		public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s)
		{
			float x = q.x, y = q.y, z = q.z, w = q.w;
			return new Matrix4x4
			{
				m00 = (1 - 2 * (y * y + z * z)) * s.x, m01 = 2 * (x * y - z * w) * s.y, m02 = 2 * (x * z + y * w) * s.z, m03 = p.x,
				m10 = 2 * (x * y + z * w) * s.x, m11 = (1 - 2 * (x * x + z * z)) * s.y, m12 = 2 * (y * z - x * w) * s.z, m13 = p.y,
				m20 = 2 * (x * z - y * w) * s.x, m21 = 2 * (y * z + x * w) * s.y, m22 = (1 - 2 * (x * x + y * y)) * s.z, m23 = p.z,
				m33 = 1
			};
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static bool operator ==(Color p, Color q) => p.Equals(q);
		public static bool operator !=(Color p, Color q) => !p.Equals(q);
		public override bool Equals(object o) => o is Color c && c.r == r && c.g == g && c.b == b && c.a == a;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum ForceMode { Impulse }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum FontStyle { Normal, Bold }
	public enum TextAnchor { UpperRight }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// This attribute has no effect here; in Unity, AddComponent also adds the required type.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class ExecuteInEditMode : Attribute { }
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		// Nothing is drawn, so the banner setting is only kept.
		public static bool showsBanner;
		public static void ShowDefaultAchievementCompletionBanner(bool value) => showsBanner = value;
	}
}
