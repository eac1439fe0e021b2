// Stand-in for Unity's player loop: callbacks by name, Start/Update order, coroutines, Invoke, Destroy and level loading (headless; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class FrameLoop
	{
		internal const float FrameSeconds = 0.02f;
		const double FrameSecondsExact = 0.02;

		internal sealed class Invocation
		{
			public MonoBehaviour target;
			public string methodName;
			public float time;
		}

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<GameObject> prefabs = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static string pendingLevel;

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

		// ---- Calling scripts by method name (private methods too, as Unity does) ----

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1) list.Add(method);
			return byName[name] = list.ToArray();
		}

		static object Run(Component target, MethodInfo method, object[] arguments)
		{
			try
			{
				return method.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + target.GetType().Name + "." + method.Name + ")\n" + e.InnerException.StackTrace);
				return null;
			}
		}

		/// <summary>Calls the parameterless method of this name if the component has one; an exception is logged, as Unity does.</summary>
		internal static object Call(Component target, string methodName)
		{
			foreach (MethodInfo method in Methods(target.GetType(), methodName))
				if (method.GetParameters().Length == 0) return Run(target, method, null);
			return null;
		}

		internal static bool HasMethod(Component target, string methodName) { return Methods(target.GetType(), methodName).Length > 0; }

		/// <summary>SendMessage delivery: the method with the argument when it takes one, else without it.</summary>
		internal static void CallMessage(Component target, string methodName, object value)
		{
			MethodInfo withoutArgument = null;
			foreach (MethodInfo method in Methods(target.GetType(), methodName))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 0)
				{
					if (withoutArgument == null) withoutArgument = method;
				}
				else if (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value))
				{
					Run(target, method, new object[] { value });
					return;
				}
			}
			if (withoutArgument != null) Run(target, withoutArgument, null);
		}

		internal static Type FindComponentType(string className)
		{
			Type found;
			if (componentTypes.TryGetValue(className, out found)) return found;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type type in types)
					if (type != null && type.Name == className && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) found = type;
				if (found != null) break;
			}
			if (found != null) componentTypes[className] = found;
			return found;
		}

		// ---- Component life ----

		static bool IsEnabled(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			return behaviour == null || behaviour.enabled;
		}

		/// <summary>The component's object became (or is) active in the scene: Awake once, then OnEnable when enabled.</summary>
		internal static void Wake(Component component)
		{
			if (!component.awoken)
			{
				component.awoken = true;
				Call(component, "Awake");
			}
			if (component.isDestroyed || !component.gameObject.activeSelf) return;
			if (IsEnabled(component)) Call(component, "OnEnable");
		}

		/// <summary>The component's object was deactivated: OnDisable when enabled; its coroutines stop.</summary>
		internal static void Sleep(Component component)
		{
			if (component.awoken && IsEnabled(component)) Call(component, "OnDisable");
			foreach (Coroutine coroutine in coroutines)
				if (ReferenceEquals(coroutine.owner, component)) coroutine.done = true;
		}

		// Calls the method on every started, enabled component of the active scene objects.
		static void Broadcast(string methodName)
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.isDestroyed || !go.activeSelf) continue;
				foreach (Component component in go.components.ToArray())
					if (component.started && !component.isDestroyed && go.activeSelf && IsEnabled(component) && HasMethod(component, methodName))
						Call(component, methodName);
			}
		}

		static void StartPending()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.isDestroyed || !go.activeSelf) continue;
				foreach (Component component in go.components.ToArray())
				{
					if (component.started || !component.awoken || component.isDestroyed || !go.activeSelf || !IsEnabled(component)) continue;
					component.started = true;
					IEnumerator routine = Call(component, "Start") as IEnumerator;
					if (routine != null && component is MonoBehaviour) ((MonoBehaviour)component).StartCoroutine(routine);
				}
			}
		}

		// ---- Coroutines and invokes ----

		/// <summary>Runs the coroutine until it yields something to wait for (a nested IEnumerator runs inside it).</summary>
		internal static void Advance(Coroutine coroutine)
		{
			while (!coroutine.done)
			{
				if (coroutine.routines.Count == 0)
				{
					coroutine.done = true;
					return;
				}
				IEnumerator top = coroutine.routines.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + ": " + e.Message + " (in a coroutine of " + coroutine.owner.GetType().Name + ")\n" + e.StackTrace);
					coroutine.done = true;
					return;
				}
				if (!more)
				{
					coroutine.routines.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					coroutine.routines.Push((IEnumerator)yielded);
					continue;
				}
				coroutine.waitingOn = yielded;
				coroutine.waitFrame = Time.frameCount;
				if (yielded is WaitForSeconds) coroutine.waitUntil = Time.time + ((WaitForSeconds)yielded).seconds;
				return;
			}
		}

		static bool IsReady(Coroutine coroutine)
		{
			object yielded = coroutine.waitingOn;
			if (yielded is WaitForSeconds) return Time.frameCount > coroutine.waitFrame && Time.Reached(coroutine.waitUntil);
			if (yielded is Coroutine) return ((Coroutine)yielded).done;
			if (yielded is WWW) return ((WWW)yielded).isDone;
			// Any other yield resumes in the next frame, including null, WaitForEndOfFrame and
			// WaitForFixedUpdate. Unity resumes WaitForEndOfFrame at the end of the same frame and
			// WaitForFixedUpdate after the next physics step.
			return Time.frameCount > coroutine.waitFrame;
		}

		static bool IsGone(MonoBehaviour owner)
		{
			return owner.isDestroyed || owner.gameObject.isDestroyed || !owner.gameObject.activeSelf || owner.gameObject.isPrefab;
		}

		static void RunCoroutinesAndInvokes()
		{
			foreach (Coroutine coroutine in coroutines)
				if (IsGone(coroutine.owner)) coroutine.done = true;
			foreach (Coroutine coroutine in coroutines.ToArray())
				if (!coroutine.done && IsReady(coroutine)) Advance(coroutine);
			coroutines.RemoveAll(c => c.done);

			foreach (Invocation invocation in invokes.ToArray())
			{
				if (invocation.target.isDestroyed || invocation.target.gameObject.isDestroyed || invocation.target.gameObject.isPrefab)
				{
					invokes.Remove(invocation);
					continue;
				}
				if (!Time.Reached(invocation.time) || !invokes.Contains(invocation)) continue;
				invokes.Remove(invocation);
				if (HasMethod(invocation.target, invocation.methodName)) Call(invocation.target, invocation.methodName);
				else Debug.LogError("Trying to Invoke method: " + invocation.target.GetType().Name + "." + invocation.methodName + " couldn't be called.");
			}
		}

		// ---- Destroy ----

		internal static void DestroyNow(Object target)
		{
			if (target.isDestroyed) return;
			if (target is GameObject) DestroyGameObject((GameObject)target);
			else if (target is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (target is Component) DestroyComponent((Component)target);
			else target.isDestroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			bool live = !go.isPrefab && go.activeSelf;
			foreach (Component component in go.components.ToArray())
				if (live && component.awoken && IsEnabled(component)) Call(component, "OnDisable");
			foreach (Component component in go.components.ToArray())
				if (!go.isPrefab && component.awoken) Call(component, "OnDestroy");
			foreach (Transform child in go.transform.children.ToArray())
				if (!child.gameObject.isDestroyed) DestroyGameObject(child.gameObject);
			foreach (Component component in go.components) component.isDestroyed = true;
			go.isDestroyed = true;
			sceneObjects.RemoveAll(other => ReferenceEquals(other, go));
			prefabs.RemoveAll(other => ReferenceEquals(other, go));
			Transform parent = go.transform.parent;
			if (!ReferenceEquals(parent, null) && !parent.isDestroyed) parent.children.RemoveAll(child => ReferenceEquals(child, go.transform));
		}

		static void DestroyComponent(Component component)
		{
			GameObject go = component.gameObject;
			bool live = !go.isPrefab && go.activeSelf && !go.isDestroyed;
			if (live && component.awoken && IsEnabled(component)) Call(component, "OnDisable");
			if (!go.isPrefab && component.awoken) Call(component, "OnDestroy");
			component.isDestroyed = true;
			go.components.RemoveAll(other => ReferenceEquals(other, component));
		}

		static void RunDueDestroys()
		{
			List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(entry => Time.Reached(entry.Value));
			pendingDestroys.RemoveAll(entry => Time.Reached(entry.Value));
			foreach (KeyValuePair<Object, float> entry in due) DestroyNow(entry.Key);
		}

		// ---- Levels ----

		static bool IsKept(GameObject go)
		{
			for (Transform t = go.transform; !ReferenceEquals(t, null); t = t.parent)
				if (t.gameObject.keepOnLoad) return true;
			return false;
		}

		/// <summary>Destroys the objects not kept by DontDestroyOnLoad, builds the scene, sends OnLevelWasLoaded(index).</summary>
		internal static void LoadNow(string levelName)
		{
			Action build;
			if (!scenes.TryGetValue(levelName, out build))
			{
				Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in sceneObjects.ToArray())
				if (go.keepOnLoad && !ReferenceEquals(go.transform.parent, null) && !IsKept(go.transform.parent.gameObject)) go.transform.parent = null;
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.isDestroyed && ReferenceEquals(go.transform.parent, null) && !IsKept(go)) DestroyGameObject(go);
			int index = sceneOrder.FindIndex(s => string.Equals(s, levelName, StringComparison.OrdinalIgnoreCase));
			Application.loadedLevelName = sceneOrder[index];
			Application.loadedLevel = index;
			build();
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.isDestroyed && go.activeSelf)
					foreach (Component component in go.components.ToArray())
						if (component is MonoBehaviour && component.awoken && !component.isDestroyed) CallMessage(component, "OnLevelWasLoaded", index);
		}

		/// <summary>End of a frame (or of Player.Start): due destroys, then a pending level load.</summary>
		internal static void EndOfFrame()
		{
			RunDueDestroys();
			if (pendingLevel != null)
			{
				string levelName = pendingLevel;
				pendingLevel = null;
				LoadNow(levelName);
			}
		}

		// ---- The frame ----

		internal static void Frame()
		{
			// Every frame in this stub lasts exactly 0.02 seconds, and FixedUpdate runs once per
			// frame. Unity's frame time varies, and Unity runs FixedUpdate zero or more times per
			// frame to keep up with fixedDeltaTime.
			Time.BeginFrame(FrameSecondsExact);
			Input.BeginFrame();
			StartPending();
			if (Time.timeScale > 0f)
			{
				Broadcast("FixedUpdate");
				Physics.Simulate();
			}
			// Coroutines and Invoke calls resume here, before Update. Unity resumes a coroutine
			// that yielded null after every Update of the frame, so ordering that relies on a
			// script's Update running first can differ in this stub.
			RunCoroutinesAndInvokes();
			Broadcast("Update");
			Broadcast("LateUpdate");
			// OnGUI is called once per frame here. Unity calls it once per GUI event, so it
			// usually runs several times in a frame.
			Broadcast("OnGUI");
			EndOfFrame();
		}

		/// <summary>Destroys every object (kept ones and prefabs too) and forgets scenes, queues and time.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.isDestroyed && ReferenceEquals(go.transform.parent, null)) DestroyGameObject(go);
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.isDestroyed) DestroyGameObject(go);
			foreach (GameObject go in prefabs.ToArray())
				if (!go.isDestroyed) DestroyGameObject(go);
			sceneObjects.Clear();
			prefabs.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			invokes.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			pendingLevel = null;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
		}
	}
}
