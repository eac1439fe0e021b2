// Stand-in for Unity's UnityEngine.Application, RuntimePlatform, Debug, SendMessageOptions and script attributes (headless; see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public static class Application
	{
		static string data;

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>Default: the Data folder the build copies next to the assemblies; the host may set it.</summary>
		public static string dataPath
		{
			get { return data ?? Path.Combine(AppContext.BaseDirectory, "Data"); }
			set { data = value; }
		}
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;

		/// <summary>Loads the registered scene of this name (case ignored) at the end of the frame.</summary>
		public static void LoadLevel(string name) { FrameLoop.pendingLevel = name; }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return FrameLoop.scenes.ContainsKey(levelName); }

		/// <summary>The web page is the host: the call is printed and kept as "function(arg1,arg2)" in Player.ExternalCalls.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			StringBuilder call = new StringBuilder(functionName).Append('(');
			for (int i = 0; i < args.Length; i++) call.Append(i > 0 ? "," : "").Append(args[i]);
			call.Append(')');
			Player.ExternalCalls.Add(call.ToString());
			Console.WriteLine("ExternalCall: " + call);
		}
	}

	/// <summary>Log lines go to standard output; lines are drawn nowhere.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); Player.Errors.Add(message.ToString()); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 direction) { }
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	/// <summary>AddComponent adds the named components first when the object lacks them.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
}
