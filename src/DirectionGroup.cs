/*
 * Coordinates one camera cutscene: a position track, a target track and rotation, shaking,
 * character, speech and sound tracks that are all updated, played, paused and stopped together.
 * OnPlay starts a countdown timer of _DirectionTime seconds. When it finishes,
 * Callback_DirectionTime calls OnDone_Direction, which reports completion either by a Unity
 * message to a registered MonoBehaviour or through a Direction_Callback object. A binary file
 * holds four header values followed by each track's data. LoadFile_ForDirectionTool, LoadFile and
 * SaveFile must all use the same field and track order.
 */
using UnityEngine;
using System.IO;
using Lanredor;

/// <summary>
/// Completion hook used by OnDone_Direction when no MonoBehaviour message target is set. The base
/// method does nothing, so by default completion goes unreported unless a subclass is passed to
/// SetCallback.
/// </summary>
public class Direction_Callback
{
	public virtual void OnDirectionComplete() {}
}

public class DirectionGroup
{
	/// <summary>
	/// Track that produces the camera position. DirectionManager reads its move-info count to
	/// decide whether to fall back to a default position.
	/// </summary>
	public DirectionMove _DirectionPosition;
	/// <summary>
	/// Track that produces the point the camera looks at. Together with _DirectionPosition, it
	/// gives the camera's view direction.
	/// </summary>
	public DirectionMove _DirectionTarget;
	Direction_Callback _Callback = new Direction_Callback();
	string _CallbackFunction_ForType = string.Empty;
	string _CallbackFunction_Complete = string.Empty;
	
	MonoBehaviour _CallbackClass;
	
	float _FrameRate = 1.0f;
	
	int _Camera_FOV = 65;
	
	int _WorldID = 0;
	float _WolrdRotation = 0;
	
	float _DirectionTime = 15.0f;
	/// <summary>
	/// Countdown that ends the cutscene. OnPlay rebuilds it with one event over _DirectionTime, and
	/// its callback fires OnDone_Direction.
	/// </summary>
	Transformer_Scalar _Timer_DirectionTime = new Transformer_Scalar(0);
	
	DirectionRotation _DirectionRotation = new DirectionRotation();
	DirectionShaking _DirectionShaking = new DirectionShaking();
	DirectionCharacterGroup _DirectionCharacterGroup = new DirectionCharacterGroup();
	DirectionSpeech _DirectionSpeech = new DirectionSpeech();
	DirectionSound _DirectionSound = new DirectionSound();
	
	/// <summary>
	/// Set by OnPlay and cleared only by OnStop. OnPause leaves it true, so a paused cutscene
	/// resumes without resetting its timer.
	/// </summary>
	bool _IsPlaying = false;
	
	/// <summary>
	/// With bCreate true, both move tracks start from the given camera position and direction. With
	/// false, they are left empty so they can be filled by LoadFile. Either way, each track gets a
	/// reference back to this group.
	/// </summary>
	public DirectionGroup(bool bCreate, Vector3 vCameraPos, Vector3 vCameraDir)
	{
		if(bCreate == true)
		{
			_DirectionPosition = new DirectionMove(eCameraMoveType.eCameraMove_Pos, vCameraPos, vCameraDir);
			_DirectionTarget = new DirectionMove(eCameraMoveType.eCameraMove_Target, vCameraPos, vCameraDir);
		}
		else
		{
			_DirectionPosition = new DirectionMove();
			_DirectionTarget = new DirectionMove();
		}
		_DirectionPosition.SetDirectionGroup(this);
		_DirectionTarget.SetDirectionGroup(this);
	}
	public void Update(float deltaTime)
	{
		_DirectionPosition.Update(deltaTime);
		_DirectionTarget.Update(deltaTime);
		_DirectionRotation.Update(deltaTime);
		_DirectionShaking.Update(deltaTime);
		_DirectionCharacterGroup.Update(deltaTime);
		_DirectionSpeech.Update(deltaTime);
		_DirectionSound.Update(deltaTime);
		
		_Timer_DirectionTime.Update(Time.deltaTime);
	}
	/// <summary>
	/// Stored here and passed on to the two move tracks only. The other tracks do not receive the
	/// frame rate.
	/// </summary>
	public void SetFrameRate(float FrameRate)
	{
		_FrameRate = FrameRate;
		_DirectionPosition.SetFrameRate(FrameRate);
		_DirectionTarget.SetFrameRate(FrameRate);
	}
	
	public float GetFrameRate()
	{
		return _FrameRate;
	}
	
	/// <summary>
	/// A message target wins only when both the MonoBehaviour and a non-empty function name are
	/// set. Otherwise the Direction_Callback object is called.
	/// </summary>
	public void OnDone_Direction()
	{
		if(_CallbackClass != null && _CallbackFunction_Complete != string.Empty)
		{
			_CallbackClass.SendMessageUpwards(_CallbackFunction_Complete);
		}
		else
		{
			_Callback.OnDirectionComplete();
		}
	}
	
	public Vector3 GetCemeraPosition()
	{
		return _DirectionPosition.GetCameraMoveValue();
	}
	public Vector3 GetCameraTarget()
	{
		return _DirectionTarget.GetCameraMoveValue();
	}
	
	/// <summary>
	/// Starts or resumes all tracks and the timer. It also sends OnDirectionEnter on every call,
	/// including a resume after pause.
	/// </summary>
	public void OnPlay()
	{	
		// On a fresh start, all tracks are stopped and the timer is rebuilt: old events and
		// callback are cleared, then one event ending at 0 after _DirectionTime seconds is added.
		// When already playing, this block is skipped and the existing timer simply continues.
		if(_IsPlaying == false)
		{
			OnStop();
			
			_Timer_DirectionTime.OnResetEvent();
			_Timer_DirectionTime.OnResetCallback();
			_Timer_DirectionTime.OnStop();
			
			TransformerEvent_Scalar Event = null;
			Event = new TransformerEvent_Scalar(_DirectionTime, 0);
			_Timer_DirectionTime.AddEvent(Event);
			_Timer_DirectionTime.SetCallback(new Callback_DirectionTime(this));
		}
		
		OnDirectionEnter();
		
		_DirectionPosition.OnPlay();
		_DirectionTarget.OnPlay();
		_DirectionRotation.OnPlay();
		_DirectionShaking.OnPlay();
		_DirectionCharacterGroup.OnPlay();
		_DirectionSpeech.OnPlay();
		_DirectionSound.OnPlay();
		_Timer_DirectionTime.OnPlay();
		
		_IsPlaying = true;
	}
	/// <summary>
	/// Pauses each track and the timer but keeps _IsPlaying true. The next OnPlay therefore resumes
	/// instead of restarting.
	/// </summary>
	public void OnPause()
	{
		_DirectionPosition.OnPause();
		_DirectionTarget.OnPause();
		_DirectionRotation.OnPause();
		_DirectionShaking.OnPause();
		_DirectionCharacterGroup.OnPause();
		_DirectionSpeech.OnPause();
		_DirectionSound.OnPause();
		_Timer_DirectionTime.OnPause();
	}
	/// <summary>
	/// Stops every track and clears _IsPlaying, so the next OnPlay rebuilds the countdown.
	/// </summary>
	public void OnStop()
	{	
		_DirectionPosition.OnStop();
		_DirectionTarget.OnStop();
		_DirectionRotation.OnStop();
		_DirectionShaking.OnStop();
		_DirectionCharacterGroup.OnStop();
		_DirectionSpeech.OnStop();
		_DirectionSound.OnStop();
	
		_IsPlaying = false;
	}

	public bool IsPlaying()
	{
		return _IsPlaying;	
	}
	
	public void SetCallback(Direction_Callback Callback)
	{
		_Callback = Callback;	
	}
	public void SetCallback(MonoBehaviour CallbackClass, string CallbackFunction_ForType, string CallbackFunction_Complete)
	{
		_CallbackClass = CallbackClass;
		_CallbackFunction_ForType = CallbackFunction_ForType;
		_CallbackFunction_Complete = CallbackFunction_Complete;
	}
	
	public void SetDirectionTime(float directionTime)
	{
		_DirectionTime = directionTime;
	}
	
	public float GetDirectionTime()
	{
		return _DirectionTime;
	}
	
	public void SetFOV(int fov)
	{
		_Camera_FOV = fov;
	}
	
	public int GetFOV()
	{
		return _Camera_FOV;
	}
	
	public void SetWorldID(int ID)
	{
		_WorldID = ID;
	}
	
	public int GetWorldID()
	{
		return _WorldID;
	}
	
	public void SetWorldRotation(float Angle)
	{
		_WolrdRotation = Angle;
	}
	
	public float GetWorldRotation()
	{
		return _WolrdRotation;
	}
	
	public DirectionRotation GetDirectionRotation()
	{
		return _DirectionRotation;
	}
	
	public DirectionShaking GetDirectionShaking()
	{
		return _DirectionShaking;	
	}
	
	public DirectionCharacterGroup GetDirectionCharacterGroup()
	{
		return _DirectionCharacterGroup;
	}
	
	public DirectionSpeech GetDirectionSpeech()
	{
		return _DirectionSpeech;
	}
	
	public DirectionSound GetDirectionSound()
	{
		return _DirectionSound;	
	}
	
	/// <summary>
	/// Reads from the project's asset folder through a file path. The header is FOV, world ID,
	/// direction time and world rotation, followed by each track in the same order SaveFile writes
	/// them. A missing file makes FileStream throw.
	/// </summary>
	public void LoadFile_ForDirectionTool(string FileName)
	{
		string AssetPath = "Assets/BattleSword/Resource/AssetFiles/CINEMA/";
		AssetPath += FileName;

		FileStream stream = new FileStream(AssetPath, FileMode.Open, FileAccess.Read);	
		BinaryReader reader = new BinaryReader(stream);
		
		_Camera_FOV = reader.ReadInt32();
		_WorldID = reader.ReadInt32();
		_DirectionTime = reader.ReadSingle();
		_WolrdRotation = reader.ReadSingle();
		_DirectionPosition.LoadFile(reader);
		_DirectionTarget.LoadFile(reader);
		_DirectionRotation.LoadFile(reader);
		_DirectionShaking.LoadFile(reader);
		_DirectionCharacterGroup.LoadFile(reader);
		_DirectionSpeech.LoadFile(reader);
		_DirectionSound.LoadFile(reader);
		
		reader.Close();
		stream.Close();
	}
	
	/// <summary>
	/// Same format as LoadFile_ForDirectionTool, but the bytes come from a TextAsset loaded through
	/// AssetFiles instead of a file path.
	/// </summary>
	public void LoadFile(string FileName)
	{	
		TextAsset Asset = ScriptSingleton<AssetFiles>.Instant.LoadAsset(FileName) as TextAsset;
		MemoryStream stream = new MemoryStream(Asset.bytes);
		BinaryReader reader = new BinaryReader(stream);
		
		_Camera_FOV = reader.ReadInt32();
		_WorldID = reader.ReadInt32();
		_DirectionTime = reader.ReadSingle();
		_WolrdRotation = reader.ReadSingle();
		_DirectionPosition.LoadFile(reader);
		_DirectionTarget.LoadFile(reader);
		_DirectionRotation.LoadFile(reader);
		_DirectionShaking.LoadFile(reader);
		_DirectionCharacterGroup.LoadFile(reader);
		_DirectionSpeech.LoadFile(reader);
		_DirectionSound.LoadFile(reader);
		
		stream.Close();
		reader.Close();
	}
	
	public void SaveFile(string FileName)
	{
		string AssetPath = "Assets/BattleSword/Resource/AssetFiles/CINEMA/";
		AssetPath += FileName;
		string DataPath = Application.dataPath + "/BattleSword/Resource/AssetFiles/CINEMA/" + FileName;
		
		// An existing file has its attributes reset to Normal so that FileMode.Create can
		// overwrite it if it was marked read-only.
		if (File.Exists(DataPath))
			File.SetAttributes(AssetPath, FileAttributes.Normal);		
		FileStream stream = new FileStream(AssetPath, FileMode.Create, FileAccess.Write);	
		BinaryWriter writer = new BinaryWriter(stream);
		
		// The write order here must match the read order in both load methods. Reordering on only
		// one side would misalign every value that follows.
		writer.Write(_Camera_FOV);
		writer.Write(_WorldID);
		writer.Write(_DirectionTime);
		writer.Write(_WolrdRotation);				
		_DirectionPosition.SaveFile(writer);
		_DirectionTarget.SaveFile(writer);
		_DirectionRotation.SaveFile(writer);
		_DirectionShaking.SaveFile(writer);
		_DirectionCharacterGroup.SaveFile(writer);
		_DirectionSpeech.SaveFile(writer);
		_DirectionSound.SaveFile(writer);
		
		writer.Close();
		stream.Close();
	}
	
	/// <summary>
	/// Runs only when a MonoBehaviour target is set. For each non-null character, it sends
	/// OnEnterDirectionGroup with the character as argument. DontRequireReceiver means a missing
	/// handler is not an error. Cross-fade animation is then turned off on that character.
	/// </summary>
	public void OnDirectionEnter()
	{
		if(_CallbackClass != null)
		{
			int DirectionCharacterCount = _DirectionCharacterGroup.GetDirectionCharacterCount();
			for(int i=0; i<DirectionCharacterCount; ++i)
			{
				DirectionCharacter directionCharacter = _DirectionCharacterGroup.GetDirectionCharacter_byIndex(i);
				if(directionCharacter != null)
				{
					_CallbackClass.SendMessageUpwards("OnEnterDirectionGroup", directionCharacter, SendMessageOptions.DontRequireReceiver);
					directionCharacter.EnableCrossFadeAnim(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Timer callback that ties the end of the countdown back to the owning group's
	/// OnDone_Direction.
	/// </summary>
	public class Callback_DirectionTime : Transformer_Callback
	{
		DirectionGroup _DirectionGroup;	
		
		public Callback_DirectionTime(DirectionGroup Group)
		{
			_DirectionGroup = Group;
		}
		
		public override void OnCompleteEventDone(TransformerEvent eventValue)
		{
			_DirectionGroup.OnDone_Direction();
		}
	}
}
