// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip, WrapMode, AnimationBlendMode (headless; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	// No curves here: a clip is a named length the host gives.
	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; private set; }
		public int layer;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;
		public WrapMode wrapMode = WrapMode.Default;
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float normalizedTime;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time { get { return normalizedTime * length; } set { normalizedTime = length > 0f ? value / length : 0f; } }
	}

	// Nothing is sampled: Play only switches the states on and off.
	public class Animation : Behaviour
	{
		private List<AnimationState> states = new List<AnimationState>();

		// The state of the clip added under that name, or null.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in states)
					if (state.name == name)
						return state;
				return null;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState existing = this[newName];
			if (existing != null)
				states.Remove(existing);
			states.Add(new AnimationState(clip, newName));
		}

		// Plays the named clip at full weight and stops the others of its layer; a clip already playing is not rewound.
		public bool Play(string animation)
		{
			AnimationState played = this[animation];
			if (played == null)
				return false;
			foreach (AnimationState state in states)
				if (state != played && state.layer == played.layer)
					state.enabled = false;
			if (!played.enabled)
				played.normalizedTime = 0f;
			played.enabled = true;
			played.weight = 1f;
			return true;
		}

		// A clone gets its own states.
		internal override void OnCloned()
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState state in states)
			{
				AnimationState copy = new AnimationState(state.clip, state.name);
				copy.layer = state.layer;
				copy.blendMode = state.blendMode;
				copy.wrapMode = state.wrapMode;
				copy.enabled = state.enabled;
				copy.weight = state.weight;
				copy.speed = state.speed;
				copy.normalizedTime = state.normalizedTime;
				copies.Add(copy);
			}
			states = copies;
		}
	}
}
