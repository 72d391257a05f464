// Stand-in for UnityEngine's MonoBehaviour and coroutines: StartCoroutine, Coroutine, WaitForSeconds and WaitForFixedUpdate, resumed by EngineHost's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The base of the game's scripts; their life-cycle methods (Awake, Start, Update, ...) are found by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			EngineHost._coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	/// <summary>A running routine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine
	{
		internal enum Wait
		{
			Frame,
			Seconds,
			FixedUpdate,
			Routine
		}

		#region Fields
		internal readonly MonoBehaviour _owner;
		private readonly IEnumerator _routine;
		internal bool _done;
		private Wait _wait;
		private double _resumeAt;
		// EngineHost's stamp at the last step: a routine resumes only in a phase that began after it.
		private int _stamp;
		private List<Coroutine> _waiting;
		#endregion

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_routine = routine;
		}

		internal bool Due(bool fixedStep)
		{
			if (fixedStep)
			{
				return _wait == Wait.FixedUpdate && _stamp < EngineHost._fixedStamp;
			}
			if (_stamp >= EngineHost._frameStamp)
			{
				return false;
			}
			if (_wait == Wait.Seconds)
			{
				return Time._time >= _resumeAt - 1e-5;
			}
			return _wait == Wait.Frame;
		}

		/// <summary>Runs the routine up to its next yield and notes what it waits for.</summary>
		internal void Step()
		{
			while (!_done)
			{
				_stamp = EngineHost._stamp;
				bool more;
				try
				{
					more = _routine.MoveNext();
				}
				catch (Exception e)
				{
					EngineHost.Report(e);
					more = false;
				}
				if (_done)
				{
					return;
				}
				if (!more)
				{
					Finish();
					return;
				}
				object current = _routine.Current;
				Coroutine inner = current as Coroutine;
				if (inner != null)
				{
					if (inner._done)
					{
						continue;
					}
					_wait = Wait.Routine;
					if (inner._waiting == null)
					{
						inner._waiting = new List<Coroutine>();
					}
					inner._waiting.Add(this);
					return;
				}
				WaitForSeconds seconds = current as WaitForSeconds;
				if (seconds != null)
				{
					_wait = Wait.Seconds;
					_resumeAt = Time._time + seconds._seconds;
					return;
				}
				_wait = current is WaitForFixedUpdate ? Wait.FixedUpdate : Wait.Frame;
				return;
			}
		}

		private void Finish()
		{
			_done = true;
			if (_waiting == null)
			{
				return;
			}
			foreach (Coroutine waiting in _waiting)
			{
				waiting.Step();
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float _seconds;

		/// <summary>Resumes once the scaled Time.time has advanced by seconds.</summary>
		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	/// <summary>Resumes after the next fixed step.</summary>
	public sealed class WaitForFixedUpdate
	{
	}
}
