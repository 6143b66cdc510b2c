// Stand-in for the Unity engine (UnityEngine): game objects, components, transforms and the script
// messages that Unity sends, with only what the scripts in src/ call. Unity does not run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

#pragma warning disable 660, 661
	public class Object {
		internal bool destroyed;
		static readonly List<Object> doomed = new List<Object>();

		public virtual string name { get; set; }

		// A destroyed object tests false and equals null.
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}
		public static bool operator ==(Object a, Object b) {
			return (a || b) ? ReferenceEquals(a, b) : true;
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			doomed.Add(obj);
		}
		public static void DestroyImmediate(Object obj) {
			obj.Kill();
		}
		internal static void EndFrame() {
			foreach (Object o in doomed.ToArray()) {
				if (o) o.Kill();
			}
			doomed.Clear();
		}
		internal virtual void Kill() {
			destroyed = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.parts.OfType<T>()).ToArray();
		}

		// Clones the object with its children and its scripts' public fields, as a root object;
		// references into the original's hierarchy point at the clone's own parts.
		public static GameObject Instantiate(GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = original.Copy(map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) {
					// Only public fields are copied in this stub, unlike Unity, which also copies
					// private fields marked SerializeField.
					foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
					}
				}
			}
			copy.name = original.name + "(Clone)";
			copy.Refresh();
			return copy;
		}
		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue(o, out Object mine) ? mine : o;
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
#pragma warning restore 660, 661

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> parts = new List<Component>();
		bool active = true;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			all.Add(this);
			transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			active = value;
			Refresh();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}
		public Component AddComponent(Type t) {
			Component c = Attach((Component)Activator.CreateInstance(t));
			Refresh();
			return c;
		}
		Component Attach(Component c) {
			c.go = this;
			parts.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			return parts.OfType<T>().FirstOrDefault();
		}

		// Sees only objects active in the hierarchy, this one included.
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}
		void Collect<T>(List<T> found) {
			if (!activeInHierarchy) return;
			found.AddRange(parts.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(found);
		}

		// Sends Awake once a script's object is active in the hierarchy, then OnEnable or OnDisable
		// when the script's active state changes, here and below.
		internal void Refresh() {
			foreach (MonoBehaviour script in parts.OfType<MonoBehaviour>().ToArray()) {
				bool on = activeInHierarchy;
				if (on && !script.awoken) {
					script.awoken = true;
					script.Send("Awake");
				}
				on = on && script.enabled;
				if (on != script.live) {
					script.live = on;
					script.Send(on ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Refresh();
		}

		internal GameObject Copy(Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(name, transform.GetType());
			copy.active = active;
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component c in parts.Skip(1)) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in transform.children) child.gameObject.Copy(map).transform.parent = copy.transform;
			return copy;
		}

		/// <summary>
		/// Neither OnDisable nor OnDestroy is sent here, unlike Unity, which sends them to
		/// destroyed scripts.
		/// </summary>
		internal override void Kill() {
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			foreach (Component c in parts) c.destroyed = true;
			destroyed = true;
			transform.parent = null;
			all.Remove(this);
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}
		public T[] GetComponentsInChildren<T>() {
			return go.GetComponentsInChildren<T>();
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public bool hasChanged;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		public void SetParent(Transform p) {
			// This keeps the local position, so the world position shifts, unlike Unity, whose
			// SetParent keeps the world position by default.
			parent = p;
			gameObject.Refresh();
		}
		public void SetSiblingIndex(int index) {
			parent.children.Remove(this);
			parent.children.Insert(index, this);
		}
		public Vector3 position {
			// Only parent positions are added here; Unity also applies the parents' rotation and
			// scale.
			get { return parent ? parent.position + localPosition : localPosition; }
			set { localPosition = parent ? value - parent.position : value; }
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 offsetMin;
		public Vector2 offsetMax;

		public Vector2 anchoredPosition {
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		/// <summary>
		/// The size comes from sizeDelta alone, whereas Unity's rect also depends on the anchors.
		/// </summary>
		public Rect rect { get { return new Rect(sizeDelta.x, sizeDelta.y); } }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field here: changing it sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;

		// Unity finds the messages by name, private ones included.
		internal void Send(string message) {
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}
	}

	public class Canvas : Behaviour {
		public float scaleFactor = 1;
	}

	public class Material : Object {
	}

	public class HideInInspector : Attribute {
	}

	public static class Debug {
		public static void LogError(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}

		// Not in Unity, which plays its frames itself: sends Start once to each enabled script that
		// has not had it, then carries out the frame's Destroy calls.
		public static void PlayFrame() {
			MonoBehaviour next;
			while ((next = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(s => s.enabled && !s.started)) != null) {
				next.started = true;
				next.Send("Start");
			}
			Object.EndFrame();
		}
	}
}
