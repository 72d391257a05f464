// Stand-in for UnityEngine's legacy animation (Animation, AnimationState, AnimationClip): clip states whose time runs with the frames; nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		#region Fields
		// Seconds: longer than the world intro's fade-in (1.5 s), so that a tap can cut it short.
		internal const float BLANK_CLIP_LENGTH = 2f;
		private List<AnimationState> _states = new List<AnimationState>();
		private AnimationClip _clip;
		private bool _playAutomatically = true;
		#endregion

		#region Clips
		/// <summary>The default clip, which Play plays; setting it adds a state for it when there is none of its name.</summary>
		public AnimationClip clip
		{
			get { return _clip; }
			set
			{
				_clip = value;
				if ((object)value != null && this[value.name] == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		public bool playAutomatically
		{
			get { return _playAutomatically; }
			set { _playAutomatically = value; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			_states.RemoveAll(delegate (AnimationState s) { return s.name == newName; });
			_states.Add(new AnimationState(clip, newName));
		}

		public int GetClipCount()
		{
			return _states.Count;
		}

		public AnimationState this[string name]
		{
			get { return _states.Find(delegate (AnimationState s) { return s.name == name; }); }
		}

		public IEnumerator GetEnumerator()
		{
			return _states.ToArray().GetEnumerator();
		}
		#endregion

		#region Playing
		/// <summary>Plays the default clip from its start (or on from where it is when playing) and stops the others.</summary>
		public bool Play()
		{
			AnimationState state = (object)_clip == null ? null : this[_clip.name];
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState other in _states)
			{
				if (other != state)
				{
					other.enabled = false;
				}
			}
			if (!state.enabled)
			{
				state.time = 0f;
			}
			state.weight = 1f;
			state.enabled = true;
			return true;
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in _states)
			{
				if (state.enabled)
				{
					state.Advance(deltaTime);
				}
			}
		}
		#endregion

		#region Engine hooks
		internal override void OnCloned()
		{
			_states = _states.ConvertAll(delegate (AnimationState s) { return s.Copy(); });
		}

		/// <summary>A placeholder's animation has a blank default clip, so that animation[animation.clip.name] answers; it lasts a nominal BLANK_CLIP_LENGTH, so that steps timed by it run as in play.</summary>
		internal override void OnBlank()
		{
			AnimationClip blank = new AnimationClip();
			blank.name = name;
			blank.length = BLANK_CLIP_LENGTH;
			clip = blank;
		}
		#endregion
	}

	public sealed class AnimationState
	{
		#region Fields
		private readonly AnimationClip _clip;
		private readonly string _name;
		private float _time;
		private float _speed = 1f;
		private float _weight;
		private bool _enabled;
		private WrapMode _wrapMode;
		#endregion

		internal AnimationState(AnimationClip clip, string name)
		{
			_clip = clip;
			_name = name;
		}

		#region Properties
		public string name
		{
			get { return _name; }
		}

		/// <summary>True while playing.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public float time
		{
			get { return _time; }
			set { _time = value; }
		}

		public float length
		{
			get { return (object)_clip == null ? 0f : _clip.length; }
		}

		/// <summary>time / length; 1 for a clip of length 0.</summary>
		public float normalizedTime
		{
			get { return length > 0f ? _time / length : 1f; }
		}

		public float speed
		{
			get { return _speed; }
			set { _speed = value; }
		}

		public float weight
		{
			get { return _weight; }
			set { _weight = value; }
		}

		public WrapMode wrapMode
		{
			get { return _wrapMode; }
			set { _wrapMode = value; }
		}
		#endregion

		/// <summary>Once (and Default) stops at the end (allowing for float steps) and rewinds; Loop, PingPong and ClampForever play on with time growing past the length.</summary>
		internal void Advance(float deltaTime)
		{
			_time += deltaTime * _speed;
			if ((_wrapMode == WrapMode.Default || _wrapMode == WrapMode.Once) && _time >= length - 1e-5f)
			{
				_time = 0f;
				_enabled = false;
			}
		}

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}
	}

	public class AnimationClip : Object
	{
		private float _length;

		/// <summary>Seconds; 0 unless set.</summary>
		public float length
		{
			get { return _length; }
			set { _length = value; }
		}
	}
}
