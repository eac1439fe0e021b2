// Stand-in for Unity's UnityEngine.Object (headless; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null and converts to false.
	/// </summary>
	public class Object
	{
		static int lastInstanceId;
		int instanceId = ++lastInstanceId;
		string objectName = "";
		internal bool isDestroyed;

		public string name
		{
			get
			{
				Component component = this as Component;
				return component != null && component.gameObject != null ? component.gameObject.name : objectName;
			}
			set
			{
				Component component = this as Component;
				if (component != null && component.gameObject != null) component.gameObject.name = value;
				else objectName = value;
			}
		}

		public int GetInstanceID() { return instanceId; }

		static bool IsDead(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aDead = IsDead(a), bDead = IsDead(b);
			if (aDead || bDead) return aDead && bDead;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object exists) { return !IsDead(exists); }

		public override bool Equals(object other)
		{
			if (other == null) return isDestroyed;
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject sourceObject = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null) sourceObject = sourceComponent.gameObject;
			if (sourceObject == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.instanceId = ++lastInstanceId;
				copy.objectName = original.objectName + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			GameObject root = CopyTree(sourceObject, null, map, created);
			root.name = sourceObject.name + "(Clone)";
			root.transform.localPosition = placed ? position : sourceObject.transform.position;
			root.transform.localRotation = placed ? rotation : sourceObject.transform.rotation;
			root.transform.localScale = sourceObject.transform.localScale;
			foreach (Object copied in map.Values)
				if (copied is Component && !(copied is Transform)) Remap(copied, map);
			foreach (Object copied in map.Values)
				if (copied is Component) ((Component)copied).OnCloned();
			foreach (GameObject go in created) FrameLoop.sceneObjects.Add(go);
			foreach (GameObject go in created)
				if (go.active && !go.isDestroyed)
					foreach (Component component in go.components.ToArray()) FrameLoop.Wake(component);
			return sourceComponent != null ? map[sourceComponent] : root;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject copy = new GameObject(source, map);
			created.Add(copy);
			copy.transform.SetParentRaw(parent);
			foreach (Transform child in source.transform.children.ToArray())
				CopyTree(child.gameObject, copy.transform, map, created);
			return copy;
		}

		internal Object CloneForCopy()
		{
			// Each field is copied as it stands, private and non-serialized fields included, and
			// references are then remapped into the new hierarchy. Unity's Instantiate copies only
			// serialized fields, and the others keep the values they get when the object is
			// created.
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = ++lastInstanceId;
			return copy;
		}

		// Points every field (arrays and List<> included) that refers inside the copied hierarchy at the copy.
		static void Remap(Object copied, Dictionary<Object, Object> map)
		{
			for (Type type = copied.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(copied);
					if (value == null) continue;
					if (value is Object)
					{
						Object mapped;
						if (map.TryGetValue((Object)value, out mapped)) field.SetValue(copied, mapped);
					}
					else if (value is Array)
					{
						Array array = (Array)((Array)value).Clone();
						if (array.Rank == 1)
							for (int i = 0; i < array.Length; i++)
							{
								Object element = array.GetValue(i) as Object;
								Object mapped;
								if (!ReferenceEquals(element, null) && map.TryGetValue(element, out mapped)) array.SetValue(mapped, i);
							}
						field.SetValue(copied, array);
					}
					else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList list = (IList)Activator.CreateInstance(value.GetType(), value);
						for (int i = 0; i < list.Count; i++)
						{
							Object element = list[i] as Object;
							Object mapped;
							if (!ReferenceEquals(element, null) && map.TryGetValue(element, out mapped)) list[i] = mapped;
						}
						field.SetValue(copied, list);
					}
				}
			}
		}

		// ---- Destroy ----

		/// <summary>Destroyed at the end of the frame (or t seconds of game time later).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			FrameLoop.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			if (go != null) go.keepOnLoad = true;
		}

		// ---- Finding ----

		/// <summary>
		/// Live scene objects of type T (not prefabs, not destroyed), ACTIVE OR NOT: callers filter
		/// with gameObject.active / enabled. For T = GameObject the scene's GameObjects; for a
		/// component type the components of the scene's GameObjects.
		/// </summary>
		internal static IEnumerable<T> AllLive<T>() where T : Object
		{
			foreach (GameObject go in FrameLoop.sceneObjects.ToArray())
			{
				if (go.isDestroyed) continue;
				if (go is T) yield return (T)(Object)go;
				foreach (Component component in go.components.ToArray())
					if (component is T && !component.isDestroyed) yield return (T)(Object)component;
			}
		}

		/// <summary>Live objects of the type on active scene GameObjects (the array's element type is the type asked).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (Object o in AllLive<Object>())
			{
				GameObject go = o as GameObject ?? ((Component)o).gameObject;
				if (go.active && type.IsInstanceOfType(o)) found.Add(o);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}
	}
}
