// Stand-in for the Unity player loop, Time, Input and Application's level loading. The host (the
// example or a test) registers its levels and drives the frames; Unity itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> waking;
		static int pendingLevel = -1;
		static float fixedTimeLeft;

		public static void RegisterLevel(string name, Action build) {
			levels.RemoveAll(l => l.Key == name);
			levels.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static void RequestLevel(int index) { pendingLevel = index; }
		internal static void RequestLevel(string name) { pendingLevel = levels.FindIndex(l => l.Key == name); }

		// Clears the scene and builds the level; its objects wake together once all of them exist.
		public static void LoadLevel(int index) {
			foreach (GameObject o in objects) {
				o.destroyed = true;
			}
			objects.Clear();
			toDestroy.Clear();
			pendingLevel = -1;
			Application.loadedLevel = index;
			waking = new List<Component>();
			levels[index].Value();
			List<Component> woken = waking;
			waking = null;
			foreach (Component c in woken) {
				if (c.gameObject.activeInHierarchy) {
					Awake(c);
				}
			}
		}

		// Runs one frame of the given length: Start, FixedUpdate and the physics step at fixed steps,
		// Update, then destruction and any level load asked for.
		public static void Frame(float deltaTime) {
			Input.BeginFrame();
			Time.time += deltaTime;
			fixedTimeLeft += deltaTime;
			while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-5f) {
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = deltaTime;
			Call("Update");
			Input.EndFrame();
			for (int i = toDestroy.Count - 1; i >= 0; i--) {
				if (toDestroy[i].Value <= Time.time + 1e-4f) {
					Object o = toDestroy[i].Key;
					toDestroy.RemoveAt(i);
					DestroyNow(o);
				}
			}
			if (pendingLevel >= 0) {
				LoadLevel(pendingLevel);
			}
		}

		public static void Frames(int count, float deltaTime) {
			for (int i = 0; i < count; i++) {
				Frame(deltaTime);
			}
		}

		internal static void ScheduleDestroy(Object o, float delay) {
			toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		static void DestroyNow(Object o) {
			Component c = o as Component;
			if (c != null) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject g = o as GameObject;
			if (g == null || g.destroyed) {
				return;
			}
			foreach (Transform child in g.transform.children.ToArray()) {
				DestroyNow(child.gameObject);
			}
			g.transform.SetParentLocal(null);
			g.destroyed = true;
			foreach (Component gc in g.components) {
				gc.destroyed = true;
			}
			objects.Remove(g);
		}

		internal static void Awake(Component c) {
			if (waking != null) {
				waking.Add(c);
				return;
			}
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) {
				if (m.awoken) {
					return;
				}
				m.awoken = true;
			}
			c.OnAwake();
			Invoke(c, "Awake");
		}

		internal static void AwakeTree(GameObject g) {
			foreach (Component c in g.components.ToArray()) {
				Awake(c);
			}
			foreach (Transform child in g.transform.children.ToArray()) {
				if (child.gameObject.active) {
					AwakeTree(child.gameObject);
				}
			}
		}

		static List<MonoBehaviour> Running() {
			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray()) {
				if (g.activeInHierarchy) {
					foreach (Component c in g.components) {
						MonoBehaviour m = c as MonoBehaviour;
						if (m != null && m.enabled && m.awoken) {
							running.Add(m);
						}
					}
				}
			}
			return running;
		}

		static void RunStarts() {
			foreach (MonoBehaviour m in Running()) {
				if (!m.started) {
					m.started = true;
					Invoke(m, "Start");
				}
			}
		}

		static void Call(string methodName) {
			RunStarts();
			foreach (MonoBehaviour m in Running()) {
				if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) {
					Invoke(m, methodName);
				}
			}
		}

		internal static void Invoke(Component c, string methodName, params object[] args) {
			MethodInfo m = FindMethod(c.GetType(), methodName);
			if (m != null) {
				m.Invoke(c, args.Length == m.GetParameters().Length ? args : null);
			}
		}

		// Finds a method by name on the type or its base types, private ones included.
		internal static MethodInfo FindMethod(Type type, string methodName) {
			string key = type.FullName + "." + methodName;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == methodName && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 1)) {
							found = m;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
	}

	/// <summary>
	/// This stub has only these thirteen keys, numbered 0 to 12, while Unity's KeyCode covers every
	/// key with other numbers; W, for example, is 1 here but 119 in Unity.
	/// </summary>
	public enum KeyCode { None, W, A, S, D, Space, E, Q, R, F6, Mouse0, Mouse1, Mouse2 }

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> wasHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		// For the host: presses or releases a key before the next frame.
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed) {
				held.Add(key);
			} else {
				held.Remove(key);
			}
		}

		internal static void BeginFrame() {
			down.Clear();
			up.Clear();
			foreach (KeyCode k in held) {
				if (!wasHeld.Contains(k)) {
					down.Add(k);
				}
			}
			foreach (KeyCode k in wasHeld) {
				if (!held.Contains(k)) {
					up.Add(k);
				}
			}
		}

		internal static void EndFrame() {
			wasHeld.Clear();
			wasHeld.UnionWith(held);
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetButtonDown(string button) { return down.Contains(Button(button)); }
		public static bool GetButtonUp(string button) { return up.Contains(Button(button)); }

		// Unity's default input settings: Fire1, Fire2 and Fire3 are the three mouse buttons.
		static KeyCode Button(string button) {
			// Any other name maps to KeyCode.None here, whereas Unity throws an ArgumentException
			// for a button missing from its input settings. Only the mouse buttons count here,
			// though Unity's defaults also bind keyboard keys, such as left ctrl to Fire1.
			return button == "Fire1" ? KeyCode.Mouse0 : button == "Fire2" ? KeyCode.Mouse1 : button == "Fire3" ? KeyCode.Mouse2 : KeyCode.None;
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		/// <summary>
		/// A name with no registered builder gives index -1 here, so no load is queued and nothing
		/// is reported, where Unity logs an error for a scene missing from the build.
		/// </summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
	}
}
