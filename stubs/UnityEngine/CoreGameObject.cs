// Stand-in for Unity's UnityEngine.GameObject (headless; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A scene object: a Transform and components. `active` is the object's own flag (Unity 3):
	/// a child keeps its own flag whatever its parent's; SetActiveRecursively sets the whole branch.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isPrefab;
		internal bool keepOnLoad;
		Transform ownTransform;

		/// <summary>
		/// Any string is accepted here, and CompareTag and the Find methods match it as plain text;
		/// Unity throws when a tag that is not defined in the tag manager is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.gameObject = this;
			this.components.Add(ownTransform);
			FrameLoop.sceneObjects.Add(this);
			foreach (Type type in components) AddComponent(type);
		}

		// Copy for Instantiate: same flags, components cloned field by field (not yet in the scene, not awake).
		internal GameObject(GameObject source, Dictionary<Object, Object> map)
		{
			name = source.name;
			tag = source.tag;
			layer = source.layer;
			activeSelf = source.activeSelf;
			map[source] = this;
			foreach (Component component in source.components)
			{
				if (component.isDestroyed) continue;
				Component copy = (Component)component.CloneForCopy();
				copy.gameObject = this;
				copy.ResetForCopy();
				if (copy is Transform) ownTransform = (Transform)copy;
				components.Add(copy);
				map[component] = copy;
			}
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }

		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value) return;
				activeSelf = value;
				if (isPrefab || isDestroyed) return;
				foreach (Component component in components.ToArray())
				{
					if (value) FrameLoop.Wake(component);
					else FrameLoop.Sleep(component);
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		// ---- Components ----

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
				if (type.IsInstanceOfType(component) && !component.isDestroyed) return component;
			return null;
		}
		/// <summary>The component whose class has this name.</summary>
		public Component GetComponent(string type)
		{
			foreach (Component component in components)
				if ((component.GetType().Name == type || component.GetType().FullName == type) && !component.isDestroyed) return component;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component component in components)
				if (component is T && !component.isDestroyed) found.Add((T)component);
			return found.ToArray();
		}

		/// <summary>Depth first, this object first; active objects only.</summary>
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			if (activeSelf)
			{
				Component own = GetComponent(type);
				if (own != null) return own;
			}
			foreach (Transform child in transform.children)
			{
				Component found = child.gameObject.GetComponentInChildren(type);
				if (found != null) return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component component in GetComponentsInChildren(typeof(T), includeInactive)) found.Add((T)component);
			return found.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (activeSelf || includeInactive)
				foreach (Component component in components)
					if (type.IsInstanceOfType(component) && !component.isDestroyed) found.Add(component);
			foreach (Transform child in transform.children) child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>Adds a component of the class of this name (looked up in the loaded assemblies); null when there is none.</summary>
		public Component AddComponent(string className)
		{
			Type type = FrameLoop.FindComponentType(className);
			if (type == null)
			{
				Debug.LogError("AddComponent: class '" + className + "' can't be found.");
				return null;
			}
			return AddComponent(type);
		}
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			components.Add(component);
			if (activeSelf && !isPrefab && !isDestroyed) FrameLoop.Wake(component);
			return component;
		}

		// ---- Shortcuts to the media half's components ----

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// ---- Messages ----

		/// <summary>Calls the method of this name (any access, with or without the argument) on every MonoBehaviour here, enabled or not.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// The options argument is ignored in this stub, so a message that no component receives
		/// passes silently; Unity logs an error for that when the option is RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component component in components.ToArray())
				if (component is MonoBehaviour && !component.isDestroyed) FrameLoop.CallMessage(component, methodName, value);
		}

		// ---- Finding (active scene objects only) ----

		/// <summary>An active scene object of this name; "a/b" walks down from the root object a.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in FrameLoop.sceneObjects)
			{
				if (go.isDestroyed || !go.activeSelf || go.name != path[0]) continue;
				if (path.Length == 1) return go;
				if (go.transform.parent != null) continue;
				Transform found = go.transform.Find(name.Substring(path[0].Length + 1));
				if (found != null && found.gameObject.activeSelf) return found.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, and FindGameObjectsWithTag gives an
		/// empty array, unlike Unity, which throws for a tag missing from the tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in FrameLoop.sceneObjects)
				if (!go.isDestroyed && go.activeSelf && go.tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in FrameLoop.sceneObjects)
				if (!go.isDestroyed && go.activeSelf && go.tag == tag) found.Add(go);
			return found.ToArray();
		}
	}
}
