// Stand-in for the Unity engine: animation, audio, camera, particles and renderers.
// Animation.AddClip is the host control that gives an object its (blank) clips.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationState
	{
		internal string name;
		internal bool playing;
		internal float time;

		public int layer { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get; internal set; }
	}

	/// <summary>Keeps which states play; a state ends after its length unless it loops or clamps forever.</summary>
	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<AnimationState> queued = new List<AnimationState>();

		public void AddClip(string name, float length)
		{
			states[name] = new AnimationState { name = name, length = length };
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return states.TryGetValue(name, out state) ? state : null;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		/// <summary>A state already playing goes on without rewinding.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in states.Values)
			{
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) s.playing = false;
			}
			if (!state.playing) state.time = 0f;
			state.playing = true;
			return true;
		}

		/// <summary>Blending weights are not modelled: a cross-fade switches at once.</summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		/// <summary>A weight above 0 plays the state beside the others; 0 stops it.</summary>
		public void Blend(string animation, float targetWeight)
		{
			AnimationState state = this[animation];
			if (state == null) return;
			if (targetWeight > 0f && !state.playing) state.time = 0f;
			state.playing = targetWeight > 0f;
		}

		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }

		/// <summary>CompleteOthers waits until nothing else plays on the clip's layer.</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null) return null;
			if (queue == QueueMode.PlayNow || !LayerBusy(state.layer, state)) Play(animation, mode);
			else queued.Add(state);
			return state;
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation, QueueMode.CompleteOthers); }

		public void Stop()
		{
			foreach (AnimationState s in states.Values) s.playing = false;
			queued.Clear();
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) s.playing = false;
		}

		/// <summary>Layer syncing matches blended cycle times, which this host does not blend.</summary>
		public void SyncLayer(int layer) { }

		bool LayerBusy(int layer, AnimationState except)
		{
			foreach (AnimationState s in states.Values)
			{
				if (s != except && s.playing && s.layer == layer) return true;
			}
			return false;
		}

		internal static void StepAll()
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.active) continue;
				Animation a = go.GetComponent<Animation>();
				if (a && a.enabled) a.Advance(Time.deltaTime);
			}
		}

		void Advance(float dt)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.playing) continue;
				s.time += dt * s.speed;
				if (s.time < s.length) continue;
				// Here PingPong wraps its time like Loop and runs forward again each cycle,
				// whereas Unity plays a PingPong clip backwards on alternate cycles.
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) s.time %= Math.Max(s.length, 1e-3f);
				else if (s.wrapMode == WrapMode.ClampForever) s.time = s.length;
				else s.playing = false;
			}
			foreach (AnimationState next in queued.ToArray())
			{
				if (LayerBusy(next.layer, next)) continue;
				queued.Remove(next);
				next.playing = false;
				Play(next.name);
			}
		}

		internal override void AfterCopy()
		{
			Dictionary<string, AnimationState> copies = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in states.Values)
			{
				copies[s.name] = new AnimationState { name = s.name, length = s.length, layer = s.layer, speed = s.speed, wrapMode = s.wrapMode };
			}
			states = copies;
			queued = new List<AnimationState>();
		}
	}

	/// <summary>A blank placeholder clip with a name and a length.</summary>
	public class AudioClip : Object
	{
		/// <summary>
		/// Here length is settable and defaults to one second; Unity's AudioClip.length is
		/// read-only and comes from the clip's samples.
		/// </summary>
		public float length { get; set; } = 1f;
	}

	/// <summary>Makes no sound; isPlaying follows Play and Stop.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop is called, whatever the clip's length, whereas in Unity
		/// it turns false when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		/// <summary>As in Unity: a "One shot audio" object plays the clip there and is destroyed after it.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (!clip) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip.length);
		}
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float[] layerCullDistances { get; set; } = new float[32];

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					if (!go.active || go.tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled) return c;
				}
				return null;
			}
		}

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2f - 1f) * TanHalfFov * Aspect;
			float y = (position.y / Screen.height * 2f - 1f) * TanHalfFov;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Math.Abs(local.z) < 1e-6f) local.z = 1e-6f;
			float x = (local.x / (local.z * TanHalfFov * Aspect) + 1f) * 0.5f * Screen.width;
			float y = (local.y / (local.z * TanHalfFov) + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, local.z);
		}
	}

	/// <summary>Particles are counted, not drawn: Emit adds one burst of maxEmission particles.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float maxEnergy { get; set; } = 1f;
		public float maxEmission { get; set; } = 10f;
		public int particleCount { get; private set; }

		public void Emit() { particleCount += (int)maxEmission; }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
	}

	public class Renderer : Component
	{
		Material instance;

		public bool enabled { get; set; } = true;

		public Material material
		{
			get
			{
				if (instance == null) instance = new Material { name = "Default-Diffuse (Instance)" };
				return instance;
			}
		}

		internal override void AfterCopy()
		{
			if (instance != null) instance = new Material { name = instance.name, mainTextureOffset = instance.mainTextureOffset, mainTextureScale = instance.mainTextureScale };
		}
	}
}
