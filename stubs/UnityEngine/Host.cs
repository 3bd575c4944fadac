// Stand-in for the Unity player loop. The host (example/, tests/) registers scenes, loads one, sets
// Input and runs frames of fixed length; this runs the scripts' messages, coroutines, Invokes and
// physics in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Every frame advances exactly this time, scaled by Time.timeScale, unlike Unity, whose
		/// frame times vary with the machine.
		/// </summary>
		public const float FrameTime = 1 / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Routine> invokes = new List<Routine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Touch> fingers = new List<Touch>();
		internal static string pendingLevel;
		static bool loading, cloning;
		static float fixedTime;
		public static int exceptions;
		static int frameCount;

		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator it;
			public float at;
			public int frame;
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Keeps go and its children out of the scene: none of their messages run.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			foreach (Transform child in go.transform) Prefab(child.gameObject);
			return go;
		}

		/// <summary>The active object of that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in objects)
				if (go.name == name && Live(go)) return go;
			return null;
		}

		public static IEnumerable<T> FindAll<T>() where T : Component
		{
			foreach (Component c in comps.ToArray())
				if (c is T && Live(c.gameObject) && !c.destroyed) yield return (T)c;
		}

		/// <summary>A new world: every object ends, time and input start over.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			comps.Clear();
			routines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			fingers.Clear();
			VectorLine.lines.Clear();
			Physics.contacts.Clear();
			pendingLevel = null;
			Time.time = fixedTime = 0;
			Time.timeScale = 1;
			Input.touches = new Touch[0];
			Input.mousePosition = Vector3.zero;
			exceptions = 0;
		}

		/// <summary>One frame with the fingers down at these screen points (a finger already down moves there).</summary>
		public static void Touch(params Vector2[] points)
		{
			while (fingers.Count > points.Length) fingers.RemoveAt(fingers.Count - 1);
			for (int i = 0; i < points.Length; i++)
			{
				Touch t = new Touch();
				t.position = points[i];
				if (i < fingers.Count)
				{
					t.deltaPosition = points[i] - fingers[i].position;
					t.phase = t.deltaPosition.SqrMagnitude() > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
					fingers[i] = t;
				}
				else
				{
					t.phase = TouchPhase.Began;
					fingers.Add(t);
				}
			}
			Frame();
		}

		/// <summary>One frame in which the fingers lift.</summary>
		public static void Release()
		{
			for (int i = 0; i < fingers.Count; i++)
			{
				Touch t = fingers[i];
				t.phase = TouchPhase.Ended;
				fingers[i] = t;
			}
			Frame();
			fingers.Clear();
		}

		public static void Wait(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Frame();
		}

		public static void Frame()
		{
			if (pendingLevel != null) LoadPending();
			frameCount++;
			Input.touches = fingers.ToArray();
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Broadcast(null);
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Broadcast("Update");
			RunRoutines();
			Broadcast("LateUpdate");
			GUI.lastTexture = null;
			// OnGUI is sent once per frame here, while Unity sends it once per GUI event, which
			// means at least a layout pass and a repaint pass each frame.
			Broadcast("OnGUI");
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			comps.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);
			if (pendingLevel != null) LoadPending();
			for (int i = 0; i < fingers.Count; i++)
			{
				Touch t = fingers[i];
				t.deltaPosition = new Vector2(0, 0);
				t.phase = TouchPhase.Stationary;
				fingers[i] = t;
			}
		}

		static void LoadPending()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			VectorLine.lines.Clear();
			Application.loadedLevelName = name;
			int first = comps.Count;
			loading = true;
			scenes[name]();
			loading = false;
			foreach (Component c in comps.GetRange(first, comps.Count - first))
				if (c is Behaviour && Live(c.gameObject) && !c.destroyed) Wake((Behaviour)c);
		}

		internal static bool Live(GameObject go) { return Object.Alive(go) && !go.prefab && go.activeInHierarchy; }

		static void Broadcast(string message)
		{
			foreach (Component c in comps.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || !b.awake || !b.enabled || !Live(b.gameObject)) continue;
				if (!b.started)
				{
					b.started = true;
					Send(b, "Start", null);
				}
				if (message != null && b) Send(b, message, null);
			}
		}

		internal static void Send(Component c, string message, object value)
		{
			if (c.destroyed) return;
			string key = c.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == message && mi.GetParameters().Length <= 1) { m = mi; break; }
				methods[key] = m;
			}
			if (m == null) return;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value is IConvertible && !ps[0].ParameterType.IsInstanceOfType(value) ? Convert.ChangeType(value, ps[0].ParameterType) : value };
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				exceptions++;
				Console.WriteLine("Exception in " + c.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		internal static void Added(Component c)
		{
			comps.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null && !loading && !cloning && Live(c.gameObject)) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (b.awake || b.gameObject.prefab) return;
			b.awake = true;
			Send(b, "Awake", null);
			if (b.enabled && Live(b.gameObject)) Send(b, "OnEnable", null);
		}

		internal static void Wake(GameObject root)
		{
			if (loading) return;
			foreach (Component c in root.components.ToArray())
				if (c is Behaviour && Live(root)) Wake((Behaviour)c);
			foreach (Transform child in root.transform) Wake(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.prefab || loading) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				if (nowActive && !b.awake) Wake(b);
				else if (b.awake && b.enabled) Send(b, nowActive ? "OnEnable" : "OnDisable", null);
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
		}

		internal static GameObject Clone(GameObject src)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			cloning = true;
			GameObject root = CloneTree(src, null, map);
			cloning = false;
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			}
			root.name = src.name + "(Clone)";
			return root;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.activeSelf;
			go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				Added(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		internal static void Destroy(Object obj)
		{
			if (Object.Alive(obj) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				End(c, Live(c.gameObject));
				c.gameObject.components.Remove(c);
				return;
			}
			bool live = Live(go);
			foreach (Component c in go.components.ToArray()) End(c, live);
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
		}

		static void End(Component c, bool live)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awake)
			{
				if (live && b.enabled) Send(b, "OnDisable", null);
				Send(b, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		// As in Unity, only a coroutine started by its method's name can be stopped by that name.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it, string name)
		{
			Routine r = new Routine { owner = owner, it = it, name = name };
			if (Step(r)) routines.Add(r);
			return new Coroutine();
		}

		static bool Step(Routine r)
		{
			if (!r.it.MoveNext()) return false;
			// Only WaitForSeconds delays a routine. Any other yielded value, including the
			// Coroutine returned for a nested StartCoroutine, resumes on the next frame, whereas
			// Unity waits for the nested coroutine to finish.
			WaitForSeconds w = r.it.Current as WaitForSeconds;
			r.at = w == null ? -1 : Time.time + w.seconds;
			r.frame = frameCount;
			return true;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			routines.RemoveAll(r => r.owner == owner && r.name == name);
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time)
		{
			invokes.Add(new Routine { owner = owner, name = name, at = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner)
		{
			invokes.RemoveAll(r => r.owner == owner);
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				// Routines end only when their owner is destroyed, so they keep running while its
				// object is inactive; Unity stops a behaviour's coroutines when its object is
				// deactivated.
				if (!r.owner) routines.Remove(r);
				else if (frameCount > r.frame && (r.at < 0 || Time.time >= r.at - 1e-4f) && routines.Contains(r) && !Step(r)) routines.Remove(r);
			}
			foreach (Routine r in invokes.ToArray())
			{
				if (!r.owner || !invokes.Contains(r)) invokes.Remove(r);
				else if (Time.time >= r.at - 1e-4f)
				{
					invokes.Remove(r);
					Send(r.owner, r.name, null);
				}
			}
		}
	}
}
