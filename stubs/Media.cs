// Plain stand-in of the Unity engine's sound, picture and effect components (not Unity): they keep state
// only; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called. In Unity it turns false once a non-looping
		/// clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		public readonly List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class ParticleSystem : Component
	{
		public bool loop;
		public float duration = 1;
		public bool enableEmission = true;
		float playedAt = float.NegativeInfinity;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; playedAt = Time.time; }
		public void Stop() { playing = false; }
		public bool IsAlive(bool withChildren) { return playing && (loop || Time.time - playedAt < duration); }
	}
}
