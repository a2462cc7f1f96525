// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): creation, copying, destruction, components and messages, with no editor or serializer.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Every GameObject joins Engine.objects when built, and the finds, messages and physics scan
	/// that list; components are tied to their owner through Attach. Instantiate copies a whole
	/// hierarchy with CopyTree, which fills a map from originals to copies. Remap then turns copied
	/// component fields through that map, and only after that is the copy placed and activated.
	/// </summary>
	public class Object {
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)(Object)original;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = GameObject.CopyTree(source, copies);
			foreach (Object o in copies.Values) {
				if (o is Component && !(o is Transform)) {
					Remap(o, copies);
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Always activates the copy, unlike Unity, whose clone keeps the original's active
			// state.
			copy.SetActive(true);
			return (T)copies[original];
		}

		// Points every field of a copied component that referred inside the copied hierarchy at the copy.
		static void Remap(Object o, Dictionary<Object, Object> copies) {
			// Object references held in Lists or other containers keep pointing at the originals,
			// unlike Unity, which also remaps serialized lists.
			for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(o);
					Object target;
					if (value is Object && copies.TryGetValue((Object)value, out target)) {
						f.SetValue(o, target);
					} else if (value is Object[]) {
						Object[] array = (Object[])((Array)value).Clone();
						for (int i = 0; i < array.Length; i++) {
							if (array[i] != null && copies.TryGetValue(array[i], out target)) {
								array[i] = target;
							}
						}
						f.SetValue(o, array);
					}
				}
			}
		}

		public static T[] FindObjectsOfType<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject g in Engine.objects) {
				if (g.activeInHierarchy) {
					found.AddRange(g.components.FindAll(c => c is T).ConvertAll(c => (T)c));
				}
			}
			return found.ToArray();
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float delay) { Engine.ScheduleDestroy(obj, delay); }
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}
		public GameObject() : this("GameObject") { }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
			if (activeInHierarchy) {
				Engine.AwakeTree(this);
			}
		}

		void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			if (activeInHierarchy) {
				Engine.Awake(c);
			}
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					return c as T;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : class {
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					found.Add(c as T);
				}
			}
			foreach (Transform child in transform.children) {
				if (child.gameObject.active) {
					child.gameObject.Collect(found);
				}
			}
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MethodInfo m = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), methodName) : null;
				if (m != null) {
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}

		internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform) && !c.destroyed) {
					// MemberwiseClone copies every field, private and unserialized ones too,
					// whereas Unity's Instantiate carries over only serialized fields.
					Component cc = (Component)c.Copy();
					cc.Reset();
					copy.Attach(cc);
					copies[c] = cc;
				}
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, copies).transform.SetParentLocal(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public bool CompareTag(string t) { return gameObject.tag == t; }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		// Clears the engine's own state on a copy.
		internal virtual void Reset() { destroyed = false; }
		// Runs when the component first wakes, before any script's Start.
		internal virtual void OnAwake() { }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field, so changing it runs no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal override void Reset() {
			base.Reset();
			awoken = started = false;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal(Transform value) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null) {
				value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) {
			if (worldPosition != position) {
				rotation = Quaternion.LookRotation(worldPosition - position);
			}
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		/// <summary>
		/// Applies no scale, which this Transform lacks, whereas Unity's TransformPoint also
		/// applies the transform's scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }
		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
	}
}
