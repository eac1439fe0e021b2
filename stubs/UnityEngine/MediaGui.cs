// Stand-in for Unity's GUI, GUIStyle, Gizmos, Screen and QualitySettings (headless; see README).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Immediate-mode GUI: nothing is drawn; the label texts of the last OnGUI pass are kept for the host.
	public static class GUI
	{
		private static int passFrame = -1;
		private static List<string> texts = new List<string>();

		// The texts GUI.Label drew in the last frame's OnGUI pass (empty when that pass drew none).
		public static List<string> labels { get { return passFrame == Time.frameCount ? texts : new List<string>(); } }

		public static void Label(Rect position, string text)
		{
			if (passFrame != Time.frameCount)
			{
				passFrame = Time.frameCount;
				texts = new List<string>();
			}
			texts.Add(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Label(position, text);
		}
	}

	public class GUIStyle
	{
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 750;
		public static int height { get; private set; } = 500;
		public static bool fullScreen { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	// The player keeps its quality level between runs: here in QualityLevel.txt beside the PlayerPrefs file (level 3 until set).
	public static class QualitySettings
	{
		private static string FilePath { get { return Path.Combine(PlayerPrefs.Folder, "QualityLevel.txt"); } }

		public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

		public static int GetQualityLevel() { return File.Exists(FilePath) ? int.Parse(File.ReadAllText(FilePath)) : 3; }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			Directory.CreateDirectory(PlayerPrefs.Folder);
			File.WriteAllText(FilePath, Math.Clamp(index, 0, names.Length - 1).ToString());
		}
	}
}
