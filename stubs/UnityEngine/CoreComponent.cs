// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour, Coroutine, YieldInstruction and WaitForSeconds (headless; see README).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		/// <summary>
		/// A tag that is not defined only gives false in this stub, unlike Unity, which reports an
		/// error for a tag missing from the project's tag list.
		/// </summary>
		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		/// <summary>Called on each component made by Instantiate, after its references were remapped.</summary>
		internal virtual void OnCloned() { }
		internal virtual void ResetForCopy()
		{
			awoken = false;
			started = false;
			isDestroyed = false;
		}

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObject.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public Light light { get { return gameObject.light; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		/// <summary>Turning it on or off on an active, awake object sends OnEnable / OnDisable.</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				bool live = awoken && gameObject != null && gameObject.activeSelf && !gameObject.isPrefab && !isDestroyed;
				isEnabled = value;
				if (live) FrameLoop.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	/// <summary>
	/// Only Invoke, CancelInvoke and StartCoroutine taking an IEnumerator are here, while Unity's
	/// MonoBehaviour also has InvokeRepeating, IsInvoking, StopCoroutine, StopAllCoroutines and
	/// StartCoroutine by method name.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls the method (no parameters) after `time` seconds of game time; stops with the object.</summary>
		public void Invoke(string methodName, float time)
		{
			FrameLoop.invokes.Add(new FrameLoop.Invocation { target = this, methodName = methodName, time = Time.time + time });
		}
		public void CancelInvoke() { FrameLoop.invokes.RemoveAll(i => ReferenceEquals(i.target, this)); }
		public void CancelInvoke(string methodName) { FrameLoop.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.methodName == methodName); }

		/// <summary>Runs the routine to its first yield now, then resumes it each frame once what it yielded is over.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
			if (!gameObject.activeSelf || gameObject.isPrefab)
			{
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			FrameLoop.coroutines.Add(coroutine);
			FrameLoop.Advance(coroutine);
			return coroutine;
		}

	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal object waitingOn;
		internal int waitFrame;
		internal float waitUntil;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			routines.Push(routine);
		}
	}

	/// <summary>Waits this many seconds of scaled game time (frozen while Time.timeScale is 0).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
