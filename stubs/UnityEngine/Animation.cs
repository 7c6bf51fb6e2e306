// Stand-in for UnityEngine.Animation and AnimationState (Unity's engine is not here): clips have a name and a
// length, and playing one runs its clock on game time; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists) { return exists != null; }
	}

	public class AnimationState : TrackedReference
	{
		float clock, lastRead;
		internal bool playing;

		public string name { get; internal set; }
		public float length { get; internal set; }
		public float speed { get; set; } = 1;
		public float time
		{
			get { Tick(); return clock; }
			set { Tick(); clock = value; }
		}

		void Tick()
		{
			if (playing) clock += (Time.time - lastRead) * speed;
			lastRead = Time.time;
			if (playing && speed > 0 && clock >= length) { playing = false; clock = length; }
		}
		internal void Start() { clock = 0; lastRead = Time.time; playing = true; }
		internal bool IsPlaying() { Tick(); return playing; }
	}

	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		/// <summary>Host API: gives the component a clip of that name and length, as an animation asset would.</summary>
		public void AddClip(string name, float length)
		{
			states.Add(new AnimationState { name = name, length = length });
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Exists(s => s.IsPlaying()); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.IsPlaying(); }
		/// <summary>The clip the last Play started.</summary>
		public string LastPlayed { get; private set; }

		public bool Play() { return states.Count > 0 && Play(states[0].name); }
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState other in states) other.playing = false;
			s.Start();
			LastPlayed = animation;
			return true;
		}

		internal override void AfterClone()
		{
			var copy = new List<AnimationState>(states);
			states.Clear();
			foreach (AnimationState s in copy) AddClip(s.name, s.length);
		}
	}
}
