// A plain stand-in for Unity's engine, not the engine: objects, their components and how they are
// cloned. Nothing is drawn; a transform keeps only its world position.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>Clones the original's whole object into the scene; references inside it point at the copies.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject clone = source.CloneTree(copies);
			foreach (Component copy in copies.Values.OfType<Component>())
				copy.Relink(copies);
			clone.name = source.name + "(Clone)";
			clone.transform.parent = null;
			clone.transform.position = position;
			return copies[original];
		}

		public static void Destroy(Object obj) {
			Application.destroyed.Add((GameObject)obj);
		}

		public static Object[] FindObjectsOfType(Type type) {
			Component[] found = Application.Active().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		internal Object Copy() {
			return (Object)MemberwiseClone();
		}

		/// <summary>Arrays are copied, as the editor copies them, and references to cloned objects are moved to the copies.</summary>
		internal void Relink(Dictionary<Object, Object> copies) {
			for (Type type = GetType(); type != typeof(Object); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = field.GetValue(this);
					if (value is Array array) {
						array = (Array)array.Clone();
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) is Object item && copies.ContainsKey(item)) array.SetValue(copies[item], i);
						field.SetValue(this, array);
					} else if (value is Object reference && copies.ContainsKey(reference)) {
						field.SetValue(this, copies[reference]);
					}
				}
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		private bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		/// <summary>Made while the host builds a scene, it belongs to that scene; made before, it is an asset.</summary>
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			if (Application.building) Application.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name) {
			return Application.Active().FirstOrDefault(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Application.Active().Where(g => g.tag == tag).ToArray();
		}

		internal GameObject CloneTree(Dictionary<Object, Object> copies) {
			GameObject clone = (GameObject)Copy();
			copies[this] = clone;
			clone.components = components.Select(c => {
				Component copy = (Component)c.Copy();
				copy.gameObject = clone;
				if (copy is MonoBehaviour script) script.awoken = script.started = false;
				copies[c] = copy;
				return copy;
			}).ToList();
			Application.objects.Add(clone);
			clone.transform.children = transform.children.Select(t => t.gameObject.CloneTree(copies).transform).ToList();
			return clone;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public Component GetComponent(string type) {
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	/// <summary>Keeps the world position; moving a transform moves its children by the same offset.</summary>
	public class Transform : Component {
		private Vector3 world;
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position { get { return world; } set { Translate(value - world); } }
		public Quaternion rotation { get { return Quaternion.identity; } }

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public void Translate(Vector3 offset) {
			world = world + offset;
			foreach (Transform child in children) child.Translate(offset);
		}

		/// <summary>Nothing is drawn, so the turn is not kept.</summary>
		public void Rotate(float x, float y, float z) { }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;

		/// <summary>Position is a fraction of the screen; the inset is in pixels from there.</summary>
		internal Rect screenRect {
			get {
				Vector3 p = transform.position;
				return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			}
		}

		public bool HitTest(Vector3 point) {
			Rect r = screenRect;
			return point.x >= r.x && point.x <= r.x + r.width && point.y >= r.y && point.y <= r.y + r.height;
		}
	}

	public class AnimationState {
		public int layer;
	}

	/// <summary>Plays nothing: keeps the clip last faded in on each layer.</summary>
	public class Animation : Behaviour {
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		private SortedDictionary<int, string> playing = new SortedDictionary<int, string>();

		public AnimationState this[string clip] {
			get {
				if (!states.ContainsKey(clip)) states[clip] = new AnimationState();
				return states[clip];
			}
		}

		public string clip { get { return string.Join("+", playing.Values); } }

		public void CrossFade(string clip) {
			playing[this[clip].layer] = clip;
		}
	}
}
