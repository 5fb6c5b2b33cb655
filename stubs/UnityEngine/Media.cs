// Stand-in of the Unity engine: sound, animation, renderers and UI widgets, written from this project's
// callers. Nothing is heard or drawn: what a player would notice is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// channels and stream are ignored here and the clip holds no sample data, while a Unity clip
	/// keeps its channel count and samples.
	/// </summary>
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float panStereo;
		public bool loop;
		public bool playOnAwake = true;
		/// <summary>
		/// Nothing here clears this when a clip reaches its end, so it stays true until Stop; in
		/// Unity it turns false once a clip that does not loop has finished.
		/// </summary>
		public bool isPlaying { get; private set; }

		internal override void Wake ()
		{
			if (playOnAwake)
				Play ();
		}

		public void Play ()
		{
			if (clip == null)
				return;
			isPlaying = true;
			Engine.Print ($"sound {clip.name} played on {name}, volume {volume:0.##}");
		}

		public void Stop ()
		{
			if (isPlaying)
				Engine.Print ($"sound {clip?.name} stopped on {name}");
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip oneShot, float volumeScale) =>
			Engine.Print ($"sound {oneShot.name} played once on {name}, volume {volume * volumeScale:0.##}");
	}

	public class AudioEchoFilter : Behaviour
	{
		public float wetMix = 1f;
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent> ();
		public void AddEvent (AnimationEvent evt) => events.Add (evt);
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;
		public float speed = 1f;
		public float time;
		public float length => clip.length;
		public float normalizedTime => time / length;
	}

	/// <summary>Plays one clip at a time; a clip that does not loop stops at its end.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		AnimationClip defaultClip;
		public WrapMode wrapMode;

		public AnimationClip clip {
			get => defaultClip;
			set {
				defaultClip = value;
				if (value != null)
					AddClip (value, value.name);
			}
		}

		public AnimationState this [string name] => states.TryGetValue (name, out AnimationState s) ? s : null;
		public bool isPlaying => states.Values.Any (s => s.playing);
		public void AddClip (AnimationClip c, string newName) => states.TryAdd (newName, new AnimationState { clip = c });
		public bool Play () => clip != null && Play (clip.name);

		public bool Play (string animation)
		{
			if (!states.TryGetValue (animation, out AnimationState state))
				return false;
			Stop (false);
			state.playing = true;
			Engine.animations.Add (this);
			Engine.Print ($"animation {animation} played on {name}");
			return true;
		}

		public void Stop () => Stop (isPlaying);

		void Stop (bool print)
		{
			if (print)
				Engine.Print ("animation stopped on " + name);
			foreach (AnimationState s in states.Values) {
				s.playing = false;
				s.time = 0f;
			}
		}

		/// <summary>Moves the playing clip on and calls the events whose time it passes on this object's scripts.</summary>
		internal void Advance (float dt)
		{
			AnimationState s = states.Values.First (x => x.playing);
			bool loops = wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
			float from = s.time;
			s.time += dt * s.speed;
			float a = loops ? from % s.length : from, b = loops ? s.time % s.length : s.time;
			foreach (AnimationEvent e in s.clip.events)
				if (b >= a ? e.time > a && e.time <= b : e.time > a || e.time <= b)
					foreach (MonoBehaviour m in gameObject.GetComponents<MonoBehaviour> ())
						Engine.Send (m, e.functionName);
			if (!loops && s.time >= s.length)
				s.playing = false;
		}
	}

	/// <summary>Only the type, for RequireComponent.</summary>
	public class Animator : Behaviour { }

	/// <summary>A renderer: enabled shows it.</summary>
	public class SkinnedMeshRenderer : Behaviour
	{
		readonly Dictionary<int, float> weights = new Dictionary<int, float> ();
		public void SetBlendShapeWeight (int index, float value) => weights [index] = value;
		public float GetBlendShapeWeight (int index) => weights.TryGetValue (index, out float v) ? v : 0f;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}
