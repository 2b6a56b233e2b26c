// Plain stand-in of the Unity engine's built-in components and assets the scripts use:
// textures, audio, renderers, camera, animation and simple box physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		Material mat;
		public Material material { get => mat ??= new Material(); set => mat = value; }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour { }

	public class AudioSource : Behaviour
	{
		AudioClip current;
		public AudioClip clip
		{
			get => current;
			set { if (current != value) isPlaying = false; current = value; }
		}
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until a different clip is assigned, and nothing clears it when the
		/// clip would end, unlike Unity, where it turns false once playback finishes.
		/// </summary>
		public void Play() => isPlaying = current != null;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		public string name;
		public WrapMode wrapMode;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal string playing;

		// Clips are art: any clip name is there.
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool Play(string animation) { playing = animation; return true; }
		public void CrossFade(string animation) => playing = animation;
		public bool IsPlaying(string name) => playing == name;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		internal virtual Vector3 Center => Vector3.zero;
		internal virtual Vector3 HalfSize => new Vector3(0.5f, 0.5f, 0.5f);

		internal bool Overlaps(Collider other)
		{
			Vector3 a = transform.position + Center, b = other.transform.position + other.Center;
			Vector3 ha = HalfSize, hb = other.HalfSize;
			return Math.Abs(a.x - b.x) <= ha.x + hb.x && Math.Abs(a.y - b.y) <= ha.y + hb.y && Math.Abs(a.z - b.z) <= ha.z + hb.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center => center;
		internal override Vector3 HalfSize => size * 0.5f;
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 velocity { get; private set; }
		internal override Vector3 Center => center;
		/// <summary>
		/// The controller is tested as an axis-aligned box of these half sizes, unlike Unity, where
		/// a CharacterController is a capsule.
		/// </summary>
		internal override Vector3 HalfSize => new Vector3(radius, height * 0.5f, radius);

		public void Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Transform transform => gameObject.transform;
	}
}
