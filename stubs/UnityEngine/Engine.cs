// Stand-in for the rest of the Unity engine that the scripts call: Application, Time, Screen,
// Input, Camera, PlayerPrefs, Debug, and plain rendering, audio and GUI that draw nothing but keep
// the state the scripts set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
		public static bool showCursor = true;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static Touch[] touches { get; internal set; }
		public static int touchCount { get { return touches.Length; } }
		static Input() { touches = new Touch[0]; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	/// <summary>A perspective camera; its screen is Screen's.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.FindAll<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * Mathf.PI / 360); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 d = new Vector3((2 * p.x / Screen.width - 1) * TanHalf * Aspect, (2 * p.y / Screen.height - 1) * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * d);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) * Screen.width / 2, (l.y / (l.z * TanHalf) + 1) * Screen.height / 2, l.z);
		}
	}

	/// <summary>Kept in a plain text file, a key and its value a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> sValues;
		static string sFile = "PlayerPrefs.txt";

		/// <summary>The host's choice of file; the store is read from it anew.</summary>
		public static string file { get { return sFile; } set { sFile = value; sValues = null; } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (sValues == null)
				{
					sValues = new Dictionary<string, int>();
					if (File.Exists(sFile))
						foreach (string line in File.ReadAllLines(sFile))
						{
							int cut = line.LastIndexOf(' ');
							int v;
							if (cut > 0 && int.TryParse(line.Substring(cut + 1), out v)) sValues[line.Substring(0, cut)] = v;
						}
				}
				return sValues;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + " " + pair.Value);
			File.WriteAllLines(sFile, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public readonly Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		/// <summary>A silent clip of that name and length (the host's).</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true, ignoreListenerVolume;
		public float minDistance = 1, volume = 1;
		public void Play() { Debug.Log("sound: " + clip.name); }
		public void Stop() { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public enum ScaleMode { ScaleToFit }

	public static class GUI
	{
		public static int depth;
		/// <summary>The last texture drawn in this frame's OnGUI (the host reads it).</summary>
		public static Texture lastTexture;
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { lastTexture = image; }
	}

	/// <summary>Editor drawing: never called in play.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
