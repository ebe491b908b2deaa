// Stand-in for Unity's audio, legacy animation, curves and particle systems: state is kept and timed on the stand-in clock; nothing sounds, moves or draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// The length is a settable field in this stub, whereas Unity's AudioClip.length is
		/// read-only and comes from the loaded audio data.
		/// </summary>
		public float length;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	// Plays on the stand-in's unscaled clock: a clip "sounds" for its length divided by pitch, a looping one until stopped.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, panStereo;
		public bool loop, mute, playOnAwake = true;
		bool playing, paused;
		float startedAt, pausedAt;

		float Elapsed { get { return ((paused ? pausedAt : Time.unscaledTime) - startedAt) * Math.Abs(pitch); } }
		public bool isPlaying { get { return playing && !paused && clip != null && (loop || Elapsed < clip.length); } }
		public float time
		{
			get { return playing && clip != null && clip.length > 0f ? (loop ? Elapsed % clip.length : Math.Min(Elapsed, clip.length)) : 0f; }
			set { startedAt = Time.unscaledTime - value / Math.Max(Math.Abs(pitch), 1e-6f); }
		}
		public void Play() { playing = clip != null; paused = false; startedAt = Time.unscaledTime; }
		public void PlayDelayed(float delay) { Play(); startedAt += delay; }
		/// <summary>
		/// Both PlayOneShot overloads ignore their arguments and change no state here. In Unity
		/// they play the clip once on this source without replacing its clip.
		/// </summary>
		public void PlayOneShot(AudioClip shot) { }
		public void PlayOneShot(AudioClip shot, float volumeScale) { }
		public void Stop() { playing = paused = false; }
		public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
		public void UnPause() { if (paused) { startedAt += Time.unscaledTime - pausedAt; paused = false; } }
		/// <summary>
		/// This stub does nothing. Unity's PlayClipAtPoint creates a temporary game object with its
		/// own AudioSource at the position, and that object is destroyed once the clip ends.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	[Serializable]
	public class AnimationState
	{
		internal float startedAt;
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time
		{
			get { return enabled ? (Time.time - startedAt) * Math.Abs(speed) : 0f; }
			set { startedAt = Time.time - value / Math.Max(Math.Abs(speed), 1e-6f); }
		}
		internal bool Running(WrapMode fallback)
		{
			WrapMode m = wrapMode != WrapMode.Default ? wrapMode : fallback != WrapMode.Default ? fallback : clip != null ? clip.wrapMode : WrapMode.Once;
			return enabled && (m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever || time < length);
		}
	}

	// Legacy animation: holds named states for its clips; a state plays for its clip's length on the stand-in clock.
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		readonly List<AnimationState> states = new List<AnimationState>();

		List<AnimationState> States
		{
			get
			{
				if (clip != null && !states.Any(s => s.clip == clip)) states.Insert(0, new AnimationState { clip = clip, name = clip.name });
				return states;
			}
		}
		public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return States.ToList().GetEnumerator(); }
		public bool isPlaying { get { return States.Any(s => s.Running(wrapMode)); } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in States) if (o != s && o.layer == s.layer) o.enabled = false;
			s.enabled = true;
			s.startedAt = Time.time;
			return true;
		}
		public void Stop() { foreach (AnimationState s in States) s.enabled = false; }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
	}

	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] m_Curve = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys { get { return (Keyframe[])m_Curve.Clone(); } set { m_Curve = (value ?? new Keyframe[0]).OrderBy(x => x.time).ToArray(); } }
		public int MoveKey(int index, Keyframe key) { List<Keyframe> l = m_Curve.ToList(); l.RemoveAt(index); l.Add(key); keys = l.ToArray(); return Array.IndexOf(m_Curve, key); }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart) { outTangent = slope }, new Keyframe(timeEnd, valueEnd) { inTangent = slope });
		}
		// Cubic Hermite between the keys around t, clamped at the ends.
		public float Evaluate(float t)
		{
			Keyframe[] k = m_Curve;
			if (k.Length == 0) return 0f;
			if (t <= k[0].time) return k[0].value;
			if (t >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 0;
			while (t > k[i + 1].time) i++;
			Keyframe a = k[i], b = k[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}

	public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4 }

	public class ParticleSystemRenderer : Renderer
	{
		public ParticleSystemRenderMode renderMode;
		public Mesh mesh;
	}

	// Emits on the stand-in clock: plays for its duration (or until stopped when looping); emitted particles live startLifetime seconds.
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity;
			public float lifetime, size;
			public Color32 color;
		}

		/// <summary>
		/// Playing never emits anything by itself here: particles come only from Emit or
		/// SetParticles, and emissionRate, startSpeed and gravityModifier go unread. Unity emits
		/// emissionRate particles per second while playing.
		/// </summary>
		public float duration = 5f, startLifetime = 5f, startSpeed = 5f, startSize = 1f, startDelay, emissionRate = 10f, gravityModifier;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		bool playing;
		float startedAt;
		readonly List<Particle> live = new List<Particle>();
		readonly List<float> deaths = new List<float>();

		void Prune() { for (int i = deaths.Count - 1; i >= 0; i--) if (deaths[i] <= Time.time) { deaths.RemoveAt(i); live.RemoveAt(i); } }
		bool Emitting { get { return playing && (loop || Time.time - startedAt < duration + startDelay); } }
		public bool isPlaying { get { return Emitting; } }
		public int particleCount { get { Prune(); return live.Count; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { if (!p.Emitting) p.startedAt = Time.time; p.playing = true; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.playing = false; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.live.Clear(); p.deaths.Clear(); } }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { return Systems(withChildren).Any(p => p.Emitting || p.particleCount > 0); }
		/// <summary>
		/// In this stub every particle starts at the transform's position with zero velocity.
		/// Unity's Emit(count) places and aims particles by the system's shape and startSpeed.
		/// </summary>
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				Emit(transform.position, Vector3.zero, startSize, startLifetime, startColor);
		}
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			Prune();
			live.Add(new Particle { position = position, velocity = velocity, size = size, lifetime = lifetime, color = color });
			deaths.Add(Time.time + lifetime);
		}
		public int GetParticles(Particle[] particles)
		{
			Prune();
			int n = Math.Min(particles.Length, live.Count);
			for (int i = 0; i < n; i++) { Particle p = live[i]; p.lifetime = deaths[i] - Time.time; particles[i] = p; }
			return n;
		}
		public void SetParticles(Particle[] particles, int size)
		{
			live.Clear(); deaths.Clear();
			for (int i = 0; i < size && i < particles.Length; i++) if (particles[i].lifetime > 0f) { live.Add(particles[i]); deaths.Add(Time.time + particles[i].lifetime); }
		}
	}
}
