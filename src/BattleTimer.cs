/*
 * Sets battle speed by writing Unity's Time.timeScale, switching between slow, normal and fast
 * presets, and pausing at zero. currentTime records the chosen preset so that Resume can return to
 * it. rememberTime holds one saved speed for a later Restore. Every speed change is refused while
 * paused. Start loads the presets from PlayerSetting, passing the field defaults as fallbacks.
 */
using UnityEngine;

public class BattleTimer
{
	#region Field

	private float	rememberTime	= 0.0f;

	private bool	isPlay		= true;
	private bool	isSafe		= true;

	private float slowTime			= 0.5f;
	private float fastTime			= 1.6f;
	private float normalTime		= 1.1f;

	private float currentTime		= 1.0f;

	#endregion

	#region Method

	/// <summary>
	/// Once any check sees a scale other than a preset, 1.0 or 0.0, isSafe latches false and every
	/// later call returns false. The test is exact float equality, so a scale of 1.1000001 counts
	/// as unsafe.
	/// </summary>
	public bool IsSafe()
	{
		if(isSafe == true)
		{
			if(slowTime == Time.timeScale ||
				fastTime == Time.timeScale ||
				normalTime == Time.timeScale ||
				1.0f == Time.timeScale ||
				0.0f == Time.timeScale)
			{
				isSafe = true;
			}
			else
			{
				isSafe = false;
			}
		}
		else
		{
			return false;
		}

		return isSafe;
	}

	public bool IsSlow()
	{
		return currentTime == slowTime;
	}

	public bool IsFast()
	{
		return currentTime == fastTime;
	}

	public bool IsNormal()
	{
		return currentTime == normalTime;
	}

	public bool IsRemember()
	{
		return (0.0f != rememberTime);
	}

	public bool SetSlow()
	{
		if(true == isPlay)
		{
			Time.timeScale = slowTime;
			currentTime = slowTime;

			return true;
		}

		return false;
	}

	public bool SetFast()
	{
		if(true == isPlay)
		{
			Time.timeScale = fastTime;
			currentTime = fastTime;

			return true;
		}

		return false;
	}

	public bool SetNormal()
	{
		if(true == isPlay)
		{
			Time.timeScale = normalTime;
			currentTime = normalTime;
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Keeps only the first saved speed. A second call before Restore is ignored, so the earliest
	/// value wins.
	/// </summary>
	public void Remember()
	{
		if(0.0f == rememberTime)
		{
			rememberTime = currentTime;
		}
	}

	/// <summary>
	/// Zero means nothing is remembered, so a speed of 0.0 can never be restored. A successful
	/// restore empties the slot.
	/// </summary>
	public bool Restore()
	{
		if(true == isPlay && 0.0f != rememberTime)
		{
			Time.timeScale = rememberTime;
			currentTime = rememberTime;
			rememberTime = 0.0f;

			return true;
		}

		return false;
	}

	public bool Pause()
	{
		if(true == isPlay)
		{
			Time.timeScale = 0.0f;
			isPlay = false;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Pause never changes currentTime, so this brings back the preset that was active before
	/// pausing.
	/// </summary>
	public bool Resume()
	{
		if(false == isPlay)
		{
			Time.timeScale = currentTime;
			isPlay = true;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Resets the scale to 1.0 but leaves isPlay and currentTime as they are.
	/// </summary>
	public void End()
	{
		Time.timeScale = 1.0f;
	}

	public void Start()
	{
		slowTime = ScriptSingleton<PlayerSetting>.Instant.GetFloat("BattleTimer_Slow", 0.5f);
		fastTime = ScriptSingleton<PlayerSetting>.Instant.GetFloat("BattleTimer_Fast", 1.6f);
		normalTime = ScriptSingleton<PlayerSetting>.Instant.GetFloat("BattleTimer_Normal", 1.1f);
	}

	#endregion	
}
