/*
 * Paces download retries: each armed wait lasts retryWaitTime and then signals a retry, while the
 * waits add up toward failWaitTime, at which point it reports a timeout instead.
 */
using UnityEngine;

public class PatchSystemRetryTimer {

	enum RetryTimeState : int
	{
		None = 0,
		RetryWait,
		NeedRetry,
		TimeOut,
	}

	private RetryTimeState retryState;

	private float retryWaitTime = 1;  			//한번의 재시도를 위한 대기 시간
	float currRetryWaitTime = 0;

	private float failWaitTime = 5;  			//재시도를 할수 없다고 판단하는 시간 (ex : 인터넷 끊어졌을 때)
	float currFailWaitTime = 0;

	public void RetryWaitTime(float retryTime)
	{
		retryWaitTime = retryTime;
	}

	public void Reset()
	{
		currRetryWaitTime = 0;
		currFailWaitTime = 0;

		retryState = RetryTimeState.None;
	}

	public void Update(float fElapsed)
	{
		if(retryState == RetryTimeState.RetryWait)
		{
			currRetryWaitTime += fElapsed;

			if(currRetryWaitTime >= retryWaitTime)
			{
				currRetryWaitTime = 0;
				// With the defaults each wait adds 1 to the total, so the fifth consecutive wait
				// reaches 5 and this same call turns NeedRetry into TimeOut.
				currFailWaitTime += retryWaitTime;

				retryState = RetryTimeState.NeedRetry;
			}

			if(currFailWaitTime >= failWaitTime)
			{
				retryState = RetryTimeState.TimeOut;
			}
		}
	}

	public void ActiveRetryTimer()
	{
		// The accumulated failure time is kept across arms; only Reset clears it.
		retryState = RetryTimeState.RetryWait;
		currRetryWaitTime = 0;
	}

	public void PauseTimer()
	{
		retryState = RetryTimeState.None;
	}

	public bool isNeedRetry()
	{
		return retryState == RetryTimeState.NeedRetry ? true : false;
	}

	public bool isTimeOut()
	{
		return retryState == RetryTimeState.TimeOut ? true : false;
	}
}
