// Stand-in for the Unity player's host side: scenes, frames, input and settings for the example host and tests (headless; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Runs the game headless. Each Step is one frame of 0.02 s: pending Start calls, FixedUpdate,
	/// physics, coroutines and invokes, Update, LateUpdate, OnGUI, then destroys and a pending level load.
	/// </summary>
	public static class Player
	{
		/// <summary>Each Application.ExternalCall as "function(arg1,arg2)".</summary>
		public static List<string> ExternalCalls { get; } = new List<string>();

		/// <summary>Each Debug.LogError message, exceptions caught in callbacks included.</summary>
		public static List<string> Errors { get; } = new List<string>();

		/// <summary>Registers the code that builds a scene (names compare ignoring case).</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!FrameLoop.scenes.ContainsKey(name)) FrameLoop.sceneOrder.Add(name);
			FrameLoop.scenes[name] = build;
		}

		/// <summary>Application.LoadLevel(name) done now.</summary>
		public static void Start(string sceneName)
		{
			FrameLoop.pendingLevel = null;
			FrameLoop.LoadNow(sceneName);
			FrameLoop.EndOfFrame();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) FrameLoop.Frame();
		}

		/// <summary>Steps seconds / 0.02 frames (real time: frames run while timeScale is 0 too).</summary>
		public static void RunFor(float seconds)
		{
			Step((int)Math.Round(seconds / FrameLoop.FrameSeconds));
		}

		/// <summary>Steps until done() or maxSeconds of frames have run; returns done().</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			int frames = (int)Math.Round(maxSeconds / FrameLoop.FrameSeconds);
			for (int i = 0; i < frames && !done(); i++) FrameLoop.Frame();
			return done();
		}

		/// <summary>Down (GetKeyDown) in the next frame only; held (GetKey) until released.</summary>
		public static void Press(KeyCode key) { Input.Queue(key, true); }
		public static void Release(KeyCode key) { Input.Queue(key, false); }
		public static void MouseDown(int button) { Input.Queue(KeyCode.Mouse0 + button, true); }
		public static void MouseUp(int button) { Input.Queue(KeyCode.Mouse0 + button, false); }

		/// <summary>Input.GetAxis(axis) returns this value until ClearAxes.</summary>
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void ClearAxes() { Input.axes.Clear(); }

		/// <summary>
		/// Takes the object and its children out of the scene: no callbacks, not found, kept across
		/// loads, only a source for Instantiate. Components already added to an active object had
		/// their Awake; build a prefab inactive (active = false first, active = true after) to avoid it.
		/// </summary>
		public static GameObject MakePrefab(GameObject go)
		{
			MarkPrefab(go);
			return go;
		}
		static void MarkPrefab(GameObject go)
		{
			if (!go.isPrefab)
			{
				go.isPrefab = true;
				FrameLoop.sceneObjects.RemoveAll(other => ReferenceEquals(other, go));
				FrameLoop.prefabs.Add(go);
			}
			foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
		}

		/// <summary>The folder of the PlayerPrefs file; setting it reloads the values from there.</summary>
		public static string PrefsFolder
		{
			get { return PlayerPrefs.Folder; }
			set { PlayerPrefs.Folder = value; }
		}

		public static void RegisterAssetBundle(string url, AssetBundle bundle) { AssetBundle.Register(url, bundle); }

		/// <summary>Destroys every object (kept ones and prefabs too); clears scenes, bundles, input, external calls, time and a pending load.</summary>
		public static void Reset()
		{
			FrameLoop.Reset();
			AssetBundle.ClearRegistry();
			Input.Reset();
			ExternalCalls.Clear();
			Errors.Clear();
			Time.Reset();
		}
	}
}
