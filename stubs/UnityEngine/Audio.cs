// Stand-in for UnityEngine's audio (AudioSource, AudioClip, AudioListener): state only; a clip "plays" for its length, nothing is heard.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private AudioClip _clip;
		private bool _playOnAwake = true;
		private bool _loop;
		private bool _mute;
		private float _playingFor;

		public AudioClip clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public bool playOnAwake
		{
			get { return _playOnAwake; }
			set { _playOnAwake = value; }
		}

		public bool loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		public bool mute
		{
			get { return _mute; }
			set { _mute = value; }
		}

		/// <summary>True until the clips started have played to their end.</summary>
		public bool isPlaying
		{
			get { return _playingFor > 0f; }
		}

		/// <summary>Plays clip from its start: for its length, or until Stop when looping.</summary>
		public void Play()
		{
			if ((object)_clip != null)
			{
				_playingFor = _loop ? float.PositiveInfinity : _clip.length;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
			if ((object)clip != null)
			{
				_playingFor = Math.Max(_playingFor, clip.length);
			}
		}

		public void Stop()
		{
			_playingFor = 0f;
		}

		internal void Advance(float realTime)
		{
			_playingFor = Math.Max(0f, _playingFor - realTime);
		}
	}

	public class AudioClip : Object
	{
		private float _length;

		/// <summary>Seconds; 0 for a blank clip unless set.</summary>
		public float length
		{
			get { return _length; }
			set { _length = value; }
		}
	}

	public class AudioListener : Behaviour
	{
		private static float _volume = 1f;

		public static float volume
		{
			get { return _volume; }
			set { _volume = value; }
		}
	}
}
