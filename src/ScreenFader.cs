using UnityEngine;

/// <summary>
/// Full-screen colour over the UI. FadeToColor/FadeToClear move the current colour to a target over
/// a time, in game time or in real time (ignoreTimeScale, for fades while the game is paused); a
/// fade of 0 seconds sets the colour at once.
/// </summary>
public class ScreenFader : MonoBehaviour
{
	#region MEMBERS
	private Color _color = Color.clear;
	private Color _fromColor;
	private Color _toColor;
	private float _duration;
	private float _elapsed;
	private bool _ignoreTimeScale;
	private float _lastRealTime;
	private bool _isFading;

	public Color color
	{
		get { return _color; }
	}

	public bool isFading
	{
		get { return _isFading; }
	}
	#endregion // MEMBERS

	#region FADING
	public void FadeToColor(Color color, float duration, bool ignoreTimeScale)
	{
		if (duration <= 0)
		{
			_color = color;
			_isFading = false;
			return;
		}

		_fromColor = _color;
		_toColor = color;
		_duration = duration;
		_elapsed = 0;
		_ignoreTimeScale = ignoreTimeScale;
		_lastRealTime = Time.realtimeSinceStartup;
		_isFading = true;
	}

	/// <summary>
	/// Fades the alpha out, keeping the current hue.
	/// </summary>
	public void FadeToClear(float duration, bool ignoreTimeScale)
	{
		Color clear = _color;
		clear.a = 0;
		FadeToColor(clear, duration, ignoreTimeScale);
	}

	void Update()
	{
		if (!_isFading)
		{
			return;
		}

		float deltaTime = Time.deltaTime;
		if (_ignoreTimeScale)
		{
			deltaTime = Time.realtimeSinceStartup - _lastRealTime;
			_lastRealTime = Time.realtimeSinceStartup;
		}

		_elapsed += deltaTime;
		float factor = Mathf.Clamp01(_elapsed / _duration);
		_color = Color.Lerp(_fromColor, _toColor, factor);
		if (factor >= 1)
		{
			_isFading = false;
		}
	}
	#endregion // FADING
}
