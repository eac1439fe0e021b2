// Stand-in for Unity's AudioSource and AudioClip (headless; see README).
using System;

namespace UnityEngine
{
	// Sound is state only: a playing source advances through its clip in real time (times pitch).
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		private float m_Pitch = 1f;
		private bool playing;
		private bool paused;
		private float startPosition;
		private float startRealtime;

		public bool isPlaying { get { return playing && clip != null && (loop || Position < clip.length); } }

		// Seconds into the clip.
		public float time
		{
			get { return playing ? (clip != null && clip.length > 0f && loop ? Position % clip.length : Math.Min(Position, clip != null ? clip.length : 0f)) : startPosition; }
			set { startPosition = value; startRealtime = Time.realtimeSinceStartup; }
		}

		// A new pitch counts from now on.
		public float pitch
		{
			get { return m_Pitch; }
			set
			{
				if (playing)
				{
					startPosition = Position;
					startRealtime = Time.realtimeSinceStartup;
				}
				m_Pitch = value;
			}
		}

		private float Position { get { return startPosition + (Time.realtimeSinceStartup - startRealtime) * m_Pitch; } }

		// Starts the clip from the beginning, or resumes it after Pause.
		public void Play()
		{
			if (!paused)
				startPosition = 0f;
			paused = false;
			playing = clip != null;
			startRealtime = Time.realtimeSinceStartup;
		}

		public void Pause()
		{
			if (!playing)
				return;
			startPosition = time;
			playing = false;
			paused = true;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			startPosition = 0f;
		}
	}
}
