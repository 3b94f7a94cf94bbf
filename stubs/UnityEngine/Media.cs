// Stand-in for the Unity engine's animation, GUI, texture and audio components; nothing is drawn, sampled or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		public float length;
	}

	public sealed class AnimationState
	{
		public string name;
		public float length, normalizedTime, speed = 1;
		public WrapMode wrapMode;

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { return states[name]; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { name = newName, length = clip.length };
		}

		public bool Play() { return Play(clip.name); }

		public bool Play(string animation) { return states.ContainsKey(animation); }

		/// <summary>
		/// CrossFade here only calls Play and switches at once, unlike Unity, where the new clip
		/// fades in over a fade length.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		internal void CopyStates()
		{
			states = states.ToDictionary(s => s.Key, s => s.Value.Copy());
		}
	}

	public sealed class Texture : Object
	{
	}

	public abstract class GUIElement : Behaviour
	{
		internal virtual Rect area { get { return new Rect(); } }

		public bool HitTest(Vector3 screenPosition)
		{
			float x = transform.position.x * Screen.width + area.x, y = transform.position.y * Screen.height + area.y;
			return enabled && gameObject.activeInHierarchy && screenPosition.x >= x && screenPosition.x < x + area.width
				&& screenPosition.y >= y && screenPosition.y < y + area.height;
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;

		internal override Rect area { get { return pixelInset; } }
	}

	public sealed class GUIText : GUIElement
	{
		public string text;
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public sealed class AudioClip : Object
	{
		public float length = 1;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop is called, unlike Unity, where it turns false once a
		/// non-looping clip has finished.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip.length);
		}
	}
}
