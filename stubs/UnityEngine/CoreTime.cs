// Stand-in for Unity's UnityEngine.Time (headless; see README).
namespace UnityEngine
{
	/// <summary>Each frame is 0.02 s of real time; game time runs at timeScale (0 stops it).</summary>
	public static class Time
	{
		static double gameTime;
		static double realTime;
		static float scale = 1f;

		public static float time { get { return (float)gameTime; } }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime { get { return FrameLoop.FrameSeconds; } }
		public static float realtimeSinceStartup { get { return (float)realTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(double realSeconds)
		{
			frameCount++;
			realTime += realSeconds;
			deltaTime = (float)(realSeconds * scale);
			gameTime += realSeconds * scale;
		}

		// True once game time has reached the moment (a float tolerance well under a frame).
		internal static bool Reached(float moment) { return gameTime >= moment - 1E-4; }

		internal static void Reset()
		{
			gameTime = 0;
			realTime = 0;
			scale = 1f;
			deltaTime = 0f;
			frameCount = 0;
		}
	}
}
