/*
 * Bridges the game and the Android video-ad calls made through NORDEVEXAndroidManager.
 * UpdateVideoAdReadyMask asks the native side for a ready mask, which NativeVideoAdReadyMask
 * stores in _Mask. ShowVideoAds plays an ad only when that mask is non-zero. The Native* handlers
 * take string arguments and mute or restore sound, toggle the GUI camera and back-button block,
 * and fire the end delegate. A timer, paused while an ad plays, periodically re-requests the mask.
 */
using UnityEngine;
using System;

public class VideoAdsManager : MonoBehaviour
{
	public delegate void UPDATEMASK_DELEGATE(bool IsShowVideoAds);
	public delegate void VIDEO_END_DELEGATE();

	public event UPDATEMASK_DELEGATE _Update_Complete;
	public event VIDEO_END_DELEGATE _Video_End;

	/// <summary>
	/// Holds the last reported ad-ready mask, where 0 means no ad is ready. It is passed as-is to
	/// "showVideoAds".
	/// </summary>
	private int _Mask = 0;
	private Transformer_Scalar _Timer = new Transformer_Scalar(0);

	#region Unity_Function
	void Start()
	{
		var eventValue = new TransformerEvent_Scalar(1.0f, 0);
		_Timer.AddEvent(eventValue);
		// The timer calls OnDone_Timer, which re-requests the ready mask with an empty callback.
		_Timer.SetCallback(this, string.Empty, "OnDone_Timer");
	}

	void Update()
	{
		_Timer.Update(Time.deltaTime);
	}
	#endregion

	#region SEND_TO_NATIVE
	public void UpdateVideoAdReadyMask(UPDATEMASK_DELEGATE callback)
	{
		_Update_Complete = callback;
		// The mask is cleared before the request, so ShowVideoAds reports no ads until the native
		// reply arrives. Off Android, or when offline, it stays 0.
		_Mask = 0;

		if (Application.platform == RuntimePlatform.Android)
		{
			if (NORDEVEXAndroidManager.Instance.IsNetworkConnected)
			{
				NORDEVEXAndroidManager.Instance.CallJavaFunc("updateVideoAdReadyMask");
			}
		}
	}
	
	public bool ShowVideoAds()
	{
		string log = string.Empty;

		if (Application.platform == RuntimePlatform.Android)
		{
			if(NORDEVEXAndroidManager.Instance.IsNetworkConnected)
			{
				if (_Mask != 0)
				{
					// 배경음악과 효과음을 꺼서 정적인 상황을 만든다.
					SoundMuteSetting(true);

					NORDEVEXAndroidManager.Instance.CallJavaFunc<bool>("showVideoAds", _Mask);
					// The timer is paused while the ad plays. The complete and cancel handlers
					// stop it and start it again.
					_Timer.OnPause();

					return true;
				}
				else
				{
					log = " NO ADS. Please Wait. ";
					Debug.Log(log);
					MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(this.gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("10468"), MESSAGE_TYPE.TYPE_NO_BUTTON);
				}
			}
			else
			{
				log = " Offline Error! \n Please check your mobile network \n settings and try again ";
				Debug.Log(log);
				MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(this.gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("10469"), MESSAGE_TYPE.TYPE_NO_BUTTON);
			}
		}

		return false;
	}

	public void OnShowVideoAds(bool IsShowVideoAds)
	{
		if (Application.platform == RuntimePlatform.Android && NORDEVEXAndroidManager.Instance != null &&  IsShowVideoAds)
		{
			NORDEVEXAndroidManager.Instance.CallJavaFunc<bool>("showVideoAds", _Mask);
		}
	}

	public bool IsShowVideoAds()
	{
		return _Mask == 0 ? false : true;
	}

	public void SetVideoEndDelegate(VIDEO_END_DELEGATE endDelegate)
	{
		_Video_End = endDelegate;
	}
	#endregion

	#region RECEIVE_BY_NATIVE
	private void NativeVideoAdReadyMask(string Mask)
	{
		// An empty reply counts as no ad. Any other non-numeric text makes Convert.ToInt32 throw
		// before the callback runs.
		if (Mask == string.Empty)
		{
			_Mask = 0;
		}
		else
		{
			_Mask = Convert.ToInt32(Mask);
		}

		if (_Update_Complete != null)
		{
			_Update_Complete((_Mask == 0 ? false : true));
		}
	}
	
	private void NativeVideoAdsComplete(string Flatform)
	{
		if( _Video_End != null )
		{
			_Video_End();
		}

		Debug.Log("VideoAdsCompleteReceiveUnity");
		// This restores the user's own BGM and effect mute settings rather than simply unmuting.
		SoundMuteSetting(false);

		_Timer.OnStop();
		_Timer.OnPlay();
	}

	private void NativeVideoAdsCancel(string Flatform)
	{
		if( _Video_End != null )
		{
			_Video_End();
		}

		Debug.Log("VideoAdsCancelReceiveUnity");
		SoundMuteSetting(false);

		_Timer.OnStop();
		_Timer.OnPlay();
	}

	private void OnDone_Timer(TransformerEvent eventValue)
	{
		UpdateVideoAdReadyMask(OnDone_EmptyUpdateAdReadMask);
	}

	private void OnDone_EmptyUpdateAdReadMask(bool IsShowVideoAds)
	{

	}

	private void NativeVideoStart(string str)
	{
		MonoSingleton<GuiFrame>.Instant.Camera.enabled = false;
		SoundMuteSetting(true);

		MonoSingleton<AndroidKey>.Instant.IsChartBoostBackButtonBlock = true;
	}

	private void NativeVideoEnd(string str)
	{
		MonoSingleton<GuiFrame>.Instant.Camera.enabled = true;
		SoundMuteSetting(false);

		MonoSingleton<AndroidKey>.Instant.IsChartBoostBackButtonBlock = false;
	}
	#endregion
	private void SoundMuteSetting(bool isMute)
	{
		// Muting forces both channels off. Unmuting restores each channel from OptionData, so a
		// player who had muted BGM stays muted.
		if (isMute)
		{
			MonoSingleton<JukeBox>.Instant.SetBgmMute(true);
			MonoSingleton<JukeBox>.Instant.SetEffectMute(true);
		}
		else
		{
			MonoSingleton<JukeBox>.Instant.SetBgmMute(MonoSingleton<OptionData>.Instant.GetSoundOptionMute(OptionData.SOUND_OPTION.BGM));
			MonoSingleton<JukeBox>.Instant.SetEffectMute(MonoSingleton<OptionData>.Instant.GetSoundOptionMute(OptionData.SOUND_OPTION.SD));
		}
	}
}
