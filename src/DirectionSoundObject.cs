/*
 * Plays one sound on a newly created GameObject. The clip path may be swapped between "_M_" and
 * "_W_" variants depending on the player's avatar sex. OnPlay arms a timer as long as the clip.
 * Each time it completes, OnDone_Play either replays the sound for the remaining repeats or
 * reports done to DirectionSoundObjectManager. The owner must call Update every frame so the timer
 * advances, and call OnDestroy to remove the GameObject.
 */
using UnityEngine;

public class DirectionSoundObject
{
	GameObject _GameObject = null;
	DirectionSoundObjectManager _DirectionSoundObjectManager = null;
	AudioSource _SoundObject = null;	
	DirectionSound_Event _SoundEvent;
	Transformer_Scalar _Timer = new Transformer_Scalar(0);
	
	/// <summary>
	/// Number of plays still owed. OnPlay sets it from the event, and it stays 1 for objects built
	/// from a plain path.
	/// </summary>
	int _RepeatCount = 1;	
	
	public DirectionSoundObject(DirectionSoundObjectManager directionSoundObjectManager, DirectionSound_Event SoundEvent)
	{
		_DirectionSoundObjectManager = directionSoundObjectManager;
		_SoundEvent = SoundEvent;
		
		_GameObject = AssetObject.NewGameObject("DirectionSoundObject");
		string FileName = "Sound/" + SoundEvent._SoundFileName;
		// With no session data, the event's path and background flag are used as given.
		if(NetworkSession.Instant.Data==null)
		{
			// 無網路連線, 使用預設設定
			_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, SoundEvent._IsBGSound, FileName);
		}
		else if(NetworkSession.Instant.Data.Account.AvatarData.Sex==AvatarData.SexType.Woman && FileName.Contains("CIN_DUB"))
		{
			// 卡西亞拉的聲音, 改為男女主角之聲音
			string FileName0 = FileName.Replace("_M_", "_W_");
			// For a female avatar on a CIN_DUB path, the "_W_" variant is tried first. If it is
			// missing, the original path is used with the event's background flag.
			_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, false, FileName0);
			if(_SoundObject==null)
			{
				// 若是沒有該女主角聲音, 再使用原版主角之聲音
				_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, SoundEvent._IsBGSound, FileName);
			}		
		}
		else
		{
			_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, SoundEvent._IsBGSound, FileName);
			if(_SoundObject==null)
			{
				// In the other cases the original path is tried first. The "_W_" variant is the
				// fallback, created with the background flag false.
				string FileName0 = FileName.Replace("_M_", "_W_");
				_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, false, FileName0);
			}
		}		
	}
	
	/// <summary>
	/// Builds an object without a sound event, always creating a non-background source. OnPlay then
	/// takes the branch for a null _SoundEvent.
	/// </summary>
	public DirectionSoundObject(DirectionSoundObjectManager directionSoundObjectManager, string Path)
	{
		_DirectionSoundObjectManager = directionSoundObjectManager;
		
		_GameObject = AssetObject.NewGameObject("DirectionSoundObject");
		if(NetworkSession.Instant.Data==null)
		{
			// 無網路連線, 使用預設設定
			_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, false, Path);
		}
		else if(NetworkSession.Instant.Data.Account.AvatarData.Sex==AvatarData.SexType.Woman && Path.Contains("CIN_DUB"))
		{
			// 卡西亞拉的聲音, 改為男女主角之聲音
			string Impl0 = Path.Replace("_M_", "_W_");
			_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, false, Impl0);
			if(_SoundObject==null)
			{
				// 若是沒有該女主角聲音, 再使用原版主角之聲音
				_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, false, Path);
			}		
		}
		else
		{
			_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, false, Path);
		
			if(_SoundObject==null)
			{
				string Impl1 = Path.Replace("_M_", "_W_");
				_SoundObject = JukeBox.Instant.CreateAudioSource(_GameObject, false, Impl1);
			}
		}
	}

	public class DirectionSoundObject_Callback : Transformer_Callback
	{
		DirectionSoundObject _DirectionSoundObject;	
		
		public DirectionSoundObject_Callback(DirectionSoundObject directionSoundObject)
		{
			_DirectionSoundObject = directionSoundObject;
		}
		
		public override void OnCompleteEventDone(TransformerEvent eventValue)
		{
			_DirectionSoundObject.OnDone_Play();
		}
	}
	
	public void Update()
	{
		_Timer.Update(Time.deltaTime);
	}
	
	/// <summary>
	/// When no audio source was created, the manager is told the sound is done right away. Looping
	/// sounds get no timer, so they never report done through it.
	/// </summary>
	public void OnPlay()
	{
		if(_SoundObject != null)
		{
			float Time = _SoundObject.clip.length;
			
			_Timer.OnResetCallback();
			_Timer.OnResetEvent();
			_Timer.OnStop();
			if(_SoundEvent != null)
			{
				_SoundObject.loop = _SoundEvent._IsLoop;
				_SoundObject.Play();
				
				if(_SoundEvent._IsLoop == false)
				{
					_RepeatCount = _SoundEvent._RepeatCount;
					TransformerEvent_Scalar Event = null;
					Event = new TransformerEvent_Scalar(Time, 0);
					_Timer.AddEvent(Event);
					_Timer.SetCallback(new DirectionSoundObject_Callback(this));
					_Timer.OnPlay();
				}
			}
			else if(_SoundEvent == null)
			{
				TransformerEvent_Scalar Event = null;
				Event = new TransformerEvent_Scalar(Time, 0);
				_Timer.AddEvent(Event);
				_Timer.SetCallback(new DirectionSoundObject_Callback(this));
				_Timer.OnPlay();
			}
		}
		else
		{
			_DirectionSoundObjectManager.OnDone_DirectionSoundObject(this);
		}
	}
	
	public void OnStop()
	{
		if(_SoundObject != null)
		{
			_SoundObject.Stop();
		}
	}
	
	/// <summary>
	/// With a repeat count of 3, the first two completions replay the sound and restart the timer
	/// with its existing event. The third drops the count to 0 and notifies the manager.
	/// </summary>
	public void OnDone_Play()
	{
		_RepeatCount -= 1;
		
		if(_RepeatCount > 0)
		{
			_SoundObject.Stop();
			_SoundObject.Play();
			
			_Timer.OnStop();
			_Timer.OnPlay();
		}
		else
		{
			_DirectionSoundObjectManager.OnDone_DirectionSoundObject(this);
		}
	}
	
	public void OnDestroy()
	{
		// DestroyImmediate is called with allowDestroyingAssets set to true and removes the
		// GameObject at once rather than at the end of the frame.
		GameObject.DestroyImmediate(_GameObject, true);
	}
}
