// Stand-in for the Unity engine's scene objects and player loop (UnityEngine). The engine is not
// here: this keeps the object tree, activation, prefab cloning and the messages sent to scripts
// each frame, as the game, its framework and the example call them, and nothing else.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Clones the original's GameObject, with copies of its components and children, under parent.</summary>
		public static T Instantiate<T> (T original, Transform parent) where T : Object
		{
			var copies = new Dictionary<Object, Object> ();
			Clone (original as GameObject ?? ((Component) (Object) original).gameObject, copies).transform.SetParent (parent);
			return (T) copies [original];
		}

		static GameObject Clone (GameObject source, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject (source.name);
			copy.SetActive (false);
			copies [source] = copy;
			foreach (Component component in source.components) {
				Component clone = component is Transform ? copy.transform : copy.AddComponent (component.GetType ());
				copies [component] = clone;
				// What the inspector holds: public fields and public read-write properties.
				foreach (FieldInfo field in component.GetType ().GetFields ())
					field.SetValue (clone, field.GetValue (component));
				foreach (PropertyInfo property in component.GetType ().GetProperties ())
					if (property.GetSetMethod () != null)
						property.SetValue (clone, property.GetValue (component));
			}
			foreach (Transform child in source.transform)
				Clone (child.gameObject, copies).transform.SetParent (copy.transform);
			copy.SetActive (source.activeSelf);
			return copy;
		}

		/// <summary>Frees what the object holds: the game destroys only textures, whose pixels go.</summary>
		public static void Destroy (Object obj)
		{
			if (obj is Texture2D texture)
				texture.pixels = null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<RectTransform> ();
		}

		public Transform transform => (Transform) components [0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => transform.Change (() => active = value);

		public T AddComponent<T> () where T : Component => (T) AddComponent (typeof (T));

		internal Component AddComponent (Type type)
		{
			var component = (Component) Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour behaviour) {
				Player.behaviours.Add (behaviour);
				if (activeInHierarchy)
					behaviour.Send ("OnEnable");
			}
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		internal void Send (string message)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ())
				behaviour.Send (message);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component
	{
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		internal bool started;

		// Finds a message by name, private and protected included, as Unity does.
		internal void Send (string message)
		{
			if (!messages.TryGetValue ((GetType (), message), out MethodInfo method)) {
				for (Type type = GetType (); method == null && type != typeof (MonoBehaviour); type = type.BaseType)
					method = type.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages [(GetType (), message)] = method;
			}
			method?.Invoke (this, null);
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 localEulerAngles;
		readonly List<Transform> children = new List<Transform> ();

		public Transform parent { get; private set; }

		/// <summary>The world position, through the parents' position and scale (rotation is left out).</summary>
		public Vector3 position {
			get {
				if (parent == null)
					return localPosition;
				Vector3 origin = parent.position, scale = parent.lossyScale;
				return new Vector3 (origin.x + scale.x * localPosition.x, origin.y + scale.y * localPosition.y, origin.z + scale.z * localPosition.z);
			}
		}

		internal Vector3 lossyScale {
			get {
				if (parent == null)
					return localScale;
				Vector3 scale = parent.lossyScale;
				return new Vector3 (scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		/// <summary>Keeps the local position and scale, as Unity's SetParent (parent, false).</summary>
		public void SetParent (Transform value)
		{
			Change (() => {
				parent?.children.Remove (this);
				parent = value;
				value?.children.Add (this);
			});
		}

		// Makes a change to activation or to the tree, then sends OnEnable / OnDisable to the
		// objects whose activeInHierarchy it changed.
		internal void Change (Action change)
		{
			var before = Tree ().Select (transform => (transform.gameObject, transform.gameObject.activeInHierarchy)).ToList ();
			change ();
			foreach (var (gameObject, active) in before)
				if (gameObject.activeInHierarchy != active)
					gameObject.Send (active ? "OnDisable" : "OnEnable");
		}

		IEnumerable<Transform> Tree () => children.SelectMany (child => child.Tree ()).Prepend (this);

		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	/// <summary>The engine's player loop, one call a frame; Clear unloads the scene.</summary>
	public static class Player
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();

		public static void Frame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var active = behaviours.Where (behaviour => behaviour.gameObject.activeInHierarchy).ToList ();
			foreach (MonoBehaviour behaviour in active)
				if (!behaviour.started) {
					behaviour.started = true;
					behaviour.Send ("Start");
				}
			foreach (MonoBehaviour behaviour in active)
				if (behaviour.gameObject.activeInHierarchy)
					behaviour.Send ("Update");
			DG.Tweening.DOTween.Update (deltaTime);

			// OnBecameVisible / OnBecameInvisible when a graphic comes into or leaves the main camera's view.
			Vector3 min = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0));
			Vector3 max = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
			foreach (UI.Graphic graphic in behaviours.OfType<UI.Graphic> ().ToList ()) {
				var transform = (RectTransform) graphic.transform;
				Vector3 position = transform.position, scale = transform.lossyScale;
				float width = Math.Abs (transform.sizeDelta.x * scale.x) / 2, height = Math.Abs (transform.sizeDelta.y * scale.y) / 2;
				bool visible = graphic.gameObject.activeInHierarchy && position.x + width > min.x && position.x - width < max.x && position.y + height > min.y && position.y - height < max.y;
				if (visible != graphic.visible) {
					graphic.visible = visible;
					graphic.gameObject.Send (visible ? "OnBecameVisible" : "OnBecameInvisible");
				}
			}
		}

		public static void Clear ()
		{
			behaviours.Clear ();
			Camera.main = null;
			DG.Tweening.DOTween.Clear ();
		}
	}
}
