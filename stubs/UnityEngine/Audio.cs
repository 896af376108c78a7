// Stand-in for Unity's audio: AudioClip (a name and a length) and AudioSource (plays for the clip's length; no sound).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples, channels, frequency;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	/// <summary>Plays its clip for the clip's length (real time, scaled by pitch) unless loop; playOnAwake plays it each time it is
	/// enabled; disabling stops it.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		[NonSerialized] bool playing, paused;
		[NonSerialized] public float time;

		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			if (clip == null) return;
			if (!paused) time = 0f;
			playing = true;
			paused = false;
		}
		public void Stop() { playing = paused = false; time = 0f; }
		public void Pause() { if (playing) paused = true; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}

		internal override void Enabled() { base.Enabled(); if (playOnAwake) Play(); }
		internal override void Disabled() { base.Disabled(); Stop(); }
		internal override void EngineUpdate(float dt)
		{
			if (!isPlaying || clip == null) return;
			time += Time.unscaledDeltaTime * Math.Abs(pitch);
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}
}
