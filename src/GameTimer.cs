/*
 * Counts a duration down in DateTime ticks against the wall clock, and formats tick counts for
 * display. Each Update subtracts the ticks since the last Update or Reset. At zero it raises
 * OverCallBack, and does so again on every later Update.
 */
using System;
using UnityEngine;

public class GameTimer
{
	private long _duration;

	private long _currentTime;

	private long _tempTime;

	private long _elapsed;

	public event Action OverCallBack;

	public long duration
	{
		get
		{
			return (_duration <= 0) ? 0 : _duration;
		}
	}

	public GameTimer(double duration)
	{
		// The argument is read as ticks, so ten seconds is 100000000.
		_duration = (long)duration;
		_currentTime = DateTime.Now.Ticks;
	}

	public void Reset()
	{
		_currentTime = DateTime.Now.Ticks;
		_tempTime = 0L;
	}

	public void Update()
	{
		_tempTime = DateTime.Now.Ticks;
		_elapsed = _tempTime - _currentTime;
		if (_elapsed > 0)
		{
			_duration -= _elapsed;
			_currentTime = _tempTime;
		}
		if (_duration <= 0)
		{
			_duration = 0L;
			Over();
		}
	}

	private void Over()
	{
		if (this.OverCallBack != null)
		{
			this.OverCallBack();
		}
	}

	public string GetTimeString()
	{
		return FormatTime(_duration);
	}

	public static string FormatTime(double dur)
	{
		// The factor turns ticks into seconds, so 37230000000 ticks is 3723 s, shown as 01 : 02 :
		// 03.
		float time = (float)(dur * 1E-07f);
		if (time <= 0f)
		{
			return "00 : 00 : 00";
		}
		int hours = Mathf.FloorToInt(time / 3600f);
		int minutes = Mathf.FloorToInt(time % 3600f / 60f);
		int seconds = Mathf.FloorToInt(time % 3600f % 60f);
		return $"{hours:00} : {minutes:00} : {seconds:00}";
	}

	public static string FormatTime2(double dur)
	{
		float time = (float)(dur * 1E-07f);
		if (time <= 0f)
		{
			return "00 : 00";
		}
		// Hours are dropped, so 3723 s shows as 02 : 03.
		int minutes = Mathf.FloorToInt(time % 3600f / 60f);
		int seconds = Mathf.FloorToInt(time % 3600f % 60f);
		return $"{minutes:00} : {seconds:00}";
	}
}
