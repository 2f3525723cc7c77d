/*
 * A scene component exposed as a static Instance, assigned in Start. It keeps cutscene groups
 * keyed by file name and treats one of them as current. Each frame while _IsActive, it advances
 * the current group and points Camera.main along it, adding a roll and a precomputed shaking
 * offset. Character, sound and speech events from tracks are forwarded by Unity message to one
 * registered MonoBehaviour. A separate list holds groups loaded from a merge file, which stores an
 * int32 count followed by length-prefixed sub-file names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Lanredor;

/// <summary>
/// Packs a character and its event into one object, because SendMessageUpwards carries only a
/// single argument.
/// </summary>
public class Deliverer_CharacterEvent
{
	public DirectionCharacter _DirectionCharacter;
	public DirectionCharacter_Event _CharacterEvent;
	
	public Deliverer_CharacterEvent(DirectionCharacter directionCharacter, DirectionCharacter_Event CharacterEvent)
	{
		_DirectionCharacter = directionCharacter;
		_CharacterEvent = CharacterEvent;
	}
}

public class DirectionManager : MonoBehaviour
{
	/// <summary>
	/// Default lifetime, in seconds, for cutscene effects.
	/// </summary>
	public const float DIRECTION_EFFECT_LIFETIME = 5.0f;

	DirectionGroup _CurrentDirectionGroup = null;
	/// <summary>
	/// Per-frame updates and camera control run only while this is true and a current group exists.
	/// </summary>
	public bool _IsActive=false;
	
	float _ShakingSphereBounce = 0;
	
	MonoBehaviour _CallbackClass_DirectionProcess = null; 
	
	/// <summary>
	/// Maps file names to open groups. CreateDirectionGroup uses keys with ".bytes" appended, while
	/// OpenDirectionGroup uses the name as given.
	/// </summary>
	Dictionary<string, DirectionGroup> _DirectionGroupTable = new Dictionary<string, DirectionGroup>();
	/// <summary>
	/// Declared alongside the shaking state, but read nowhere in this class.
	/// </summary>
	Transformer_Scalar _Scalar_ShakingSphereBounce = new Transformer_Scalar(0);
	/// <summary>
	/// Holds the keyframes built by OnDirectionShaking. UpdateShaking advances it each frame and
	/// adds its value to the camera position.
	/// </summary>
	Transformer_Scalar3 _Pos_Shaking = new Transformer_Scalar3(new Vector3(0.0f, 0.0f, 0.0f));
	/// <summary>
	/// Groups loaded from a merge file, in the order their names appear in that file.
	/// </summary>
	List<DirectionGroup> _DirectionGroupList = new List<DirectionGroup>();	
	
	static DirectionManager _instance = null;
	public static DirectionManager Instance
	{
		get
		{
            return _instance;
        }
    }
	
	/// <summary>
	/// Instance stays null until this Start runs, so callers that run earlier see no manager.
	/// </summary>
	void Start() {
		_instance=this;

	}

	void Update()
	{	
		if(_CurrentDirectionGroup != null && true == _IsActive)
		{
			_CurrentDirectionGroup.Update(Time.deltaTime);
			Update_Camera();
		}
	}
	
	/// <summary>
	/// Builds the camera pose from the current group. Any track without move info falls back to a
	/// fixed default position or target.
	/// </summary>
	void Update_Camera()
	{
		if(_CurrentDirectionGroup == null)
		{
			return;	
		}
		
		// 位置
		Vector3 vCameraPos;
		if(_CurrentDirectionGroup._DirectionPosition.GetDirectionMoveInfoCount() != 0)
			vCameraPos = _CurrentDirectionGroup.GetCemeraPosition();
		else
			vCameraPos = new Vector3(-0.74f, 41, -80);

		// 目标
		Vector3 vTarget;		
		if(_CurrentDirectionGroup._DirectionTarget.GetDirectionMoveInfoCount() != 0)
			vTarget = _CurrentDirectionGroup.GetCameraTarget();
		else
			vTarget = new Vector3(0, 40.0f, 0);

		// LookRotation aims the camera from its position toward the target.
		Vector3 vrDir = vTarget - vCameraPos;	
		Quaternion quatDir = Quaternion.LookRotation(vrDir);

		//是否要旋转画面
		DirectionRotation directionRotatio = _CurrentDirectionGroup.GetDirectionRotation();
		float rotationValue = directionRotatio.GetCurrRotationValue();
		
		// The angle-axis rotation is multiplied on the right, so the roll is applied in the
		// camera's own frame around its view axis. For example, 90 turns the image a quarter turn
		// around the line of sight.
		Quaternion quatAngleAxis = Quaternion.AngleAxis(rotationValue, new Vector3(0,0,-1));		
		Quaternion quatRotation = quatDir * quatAngleAxis;
		
		//镜头晃动
		UpdateShaking(vCameraPos, quatRotation);
	}
	
	void UpdateShaking(Vector3 vCameraPos, Quaternion quatRotation)
	{
		// Advances the shake by Unity's frame delta. Once its keyframes run out, it settles at the
		// final zero offset added by OnDirectionShaking.
		_Pos_Shaking.Update(Time.deltaTime);			
		Vector3 vPos_Shaking = _Pos_Shaking.GetCurScalar3();
		vCameraPos += vPos_Shaking;
		if (Camera.main!=null)
		{
			Camera.main.transform.position = vCameraPos;
			Camera.main.transform.rotation = quatRotation;
		}
	}
	
	/// <summary>
	/// Converts a shaking event into a list of offset keyframes, computed all at once. Any previous
	/// shake is cleared first. Two helper transformers change over _ShakingTime: Peroid sets the
	/// step length and Interval sets the amplitude.
	/// </summary>
	public void OnDirectionShaking(DirectionShaking_Event ShakingEvent)
	{
		_Pos_Shaking.OnStop();
		_Pos_Shaking.OnResetEvent();
		_Pos_Shaking.OnResetCallback();
		
		TransformerEvent_Scalar TransEvent_S = null;
		TransformerEvent_Scalar3 TransEvent_S3 = null;
		
		Transformer_Scalar Peroid = new Transformer_Scalar(ShakingEvent._Intention_Start);
		TransEvent_S = new TransformerEvent_Scalar(ShakingEvent._ShakingTime, ShakingEvent._Intention_End);
		Peroid.AddEvent( TransEvent_S );
		Peroid.OnPlay();
		
		Transformer_Scalar Interval = new Transformer_Scalar(ShakingEvent._Interval_Start);
		TransEvent_S = new TransformerEvent_Scalar(ShakingEvent._ShakingTime, ShakingEvent._Interval_End);
		Interval.AddEvent( TransEvent_S );
		Interval.OnPlay();
		
		float TimeCount = 0;
		float DeltaTime = 0;
		float TimeDelta = 0;
		bool EvenOrNot = true;
		
		Vector3 PrevPos = Vector3.zero;
		
		while(TimeCount <= ShakingEvent._ShakingTime)
		{
			EvenOrNot = !EvenOrNot;
			
			TimeDelta += DeltaTime;			
			float Peroid_A = Peroid.GetCurScalar();
			// A larger Peroid gives shorter steps and faster shaking. For example, Peroid 1 gives
			// steps of 0.03 s, and Peroid 2 gives 0.015 s.
			DeltaTime = 0.03f/Peroid_A;
			float Interval_A = Interval.GetCurScalar();
			
			Vector3 ShakingVector = Vector3.zero;
			// EvenOrNot flips before this test, so the first keyframe takes a random direction.
			// Each following keyframe points opposite the previous one. Every offset has length
			// Interval_A × 0.3; for example, Interval 10 gives 3 units.
			if(EvenOrNot == false)
			{
				float X = Random.Range(-100, 100);
				float Y = Random.Range(-100, 100);
				float Z = Random.Range(-100, 100);
				ShakingVector = new Vector3(X, Y, Z);
				ShakingVector.Normalize();
				
				ShakingVector *= Interval_A*0.3f;
				
				PrevPos = ShakingVector;
			}
			else
			{
				PrevPos *= -1.0f;
				PrevPos.Normalize();
				ShakingVector = PrevPos * Interval_A * 0.3f;
			}
			
			// The first keyframe sits at time 0, because DeltaTime is still 0 on the first pass
			// and TimeCount is advanced only after the event is added.
			TransEvent_S3 = new TransformerEvent_Scalar3(TimeCount, ShakingVector);
			_Pos_Shaking.AddEvent(TransEvent_S3);
			
			Peroid.Update(DeltaTime);
			Interval.Update(DeltaTime);
			
			TimeCount += DeltaTime;
		}
		
		// A final zero keyframe returns the camera to its unshaken position when the shake ends.
		TransEvent_S3 = new TransformerEvent_Scalar3(TimeCount, new Vector3(0, 0, 0));
		_Pos_Shaking.AddEvent(TransEvent_S3);
		_Pos_Shaking.OnPlay();
	}
	
	public void OnVisibleCharacter(DirectionCharacter directionCharacter)
	{
		if(_CallbackClass_DirectionProcess != null)
		{
			_CallbackClass_DirectionProcess.SendMessageUpwards("OnVisibleCharacter", directionCharacter);
		}
	}
	
	/// <summary>
	/// Uses Deliverer_CharacterEvent so that both the character and its event travel in the single
	/// message argument.
	/// </summary>
	public void OnDirectionCharacter(DirectionCharacter directionCharacter, DirectionCharacter_Event CharacterEvent)
	{
		if(_CallbackClass_DirectionProcess != null)
		{
			Deliverer_CharacterEvent Deliverer = new Deliverer_CharacterEvent(directionCharacter, CharacterEvent);			
			_CallbackClass_DirectionProcess.SendMessageUpwards("OnDirectionCharacter", Deliverer);
		}
	}
	
	public void OnDirectionSound(DirectionSound_Event SoundEvent)
	{
		if(_CallbackClass_DirectionProcess != null)
		{			
			_CallbackClass_DirectionProcess.SendMessageUpwards("OnDirectionSound", SoundEvent);
		}		
	}
	
	public void OnDirectionSpeech(DirectionSpeech_Event SpeechEvent)
	{
		if(_CallbackClass_DirectionProcess != null)
		{	
			_CallbackClass_DirectionProcess.SendMessageUpwards("OnDirectionSpeech", SpeechEvent);
		}
	}
	
	public void SetCallbackClass_DirectionProcess(MonoBehaviour CallbackClass_DirectionProcess)
	{
		_CallbackClass_DirectionProcess = CallbackClass_DirectionProcess;
	}
		
	/// <summary>
	/// An empty name returns null and leaves the current group unchanged. An existing group under
	/// name + ".bytes" is reused, and in that case the camera arguments are ignored. Either way,
	/// the returned group becomes current.
	/// </summary>
	public DirectionGroup CreateDirectionGroup(string filename, Vector3 vCameraPos, Vector3 vCameraDir)
	{	
		if(filename == string.Empty)
		{
			return null;
		}
		
		string FileName;
		FileName = filename;
		FileName += ".bytes";
		
		DirectionGroup Group = FindDirectionGroup(FileName);
		if(Group == null)
		{
			Group = new DirectionGroup(true, vCameraPos, vCameraDir);
			_DirectionGroupTable.Add(FileName, Group);
		}
		
		_CurrentDirectionGroup = Group;
		
		return Group;
	}
		
	/// <summary>
	/// Clears the whole table before loading, so the Add below cannot meet a duplicate key. The
	/// group is loaded from the project asset folder and made current.
	/// </summary>
	public DirectionGroup OpenDirectionGroup(string filename)
	{
		if(filename == string.Empty)
		{
			return null;
		}
		
		CloseDirectionGroupAll();
		
		DirectionGroup Group = new DirectionGroup(false, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f));
		Group.LoadFile_ForDirectionTool(filename);
		_CurrentDirectionGroup = Group;
		_DirectionGroupTable.Add(filename, Group);
		
		return Group;
	}
	
	public DirectionGroup FindDirectionGroup(string filename)
	{
		if(_DirectionGroupTable.ContainsKey(filename) == true)
		{
			return _DirectionGroupTable[filename];
		}
		
		return null;	
	}
	
	/// <summary>
	/// Breaking right after Remove stops the foreach before its enumerator advances again. That is
	/// what keeps the changed dictionary from throwing.
	/// </summary>
	public void CloseDirectionGroup(string filename)
	{
		foreach(KeyValuePair<string, DirectionGroup> Data in _DirectionGroupTable)
		{
			if(Data.Key == filename)
			{
				_DirectionGroupTable.Remove(Data.Key);
				break;
			}
		}
	}
	
	public void CloseDirectionGroup(DirectionGroup Group)
	{
		foreach(KeyValuePair<string, DirectionGroup> Data in _DirectionGroupTable)
		{
			if(Data.Value == Group)
			{
				_DirectionGroupTable.Remove(Data.Key);
				break;
			}
		}
	}
	
	public void CloseDirectionGroupAll()
	{
		_DirectionGroupTable.Clear();
	}
	
	public void SetEmptyCurrentGroup()
	{
		_CurrentDirectionGroup = null;
	}
	public void SetCurrentGroup(DirectionGroup Group)
	{
		_CurrentDirectionGroup = Group;	
	}

	public DirectionGroup GetCurrentGroup()
	{
		return _CurrentDirectionGroup;
	}
	
	public void SaveFileAll()
	{
		foreach(KeyValuePair<string, DirectionGroup> Data in _DirectionGroupTable)
		{
			Data.Value.SaveFile(Data.Key);
		}
	}
	
	/// <summary>
	/// Finds the current group's key by reference. If the group is no longer in the table, for
	/// example after CloseDirectionGroupAll, nothing is saved.
	/// </summary>
	public void SaveFile_CurrentDirectionGroup()
	{
		if(_CurrentDirectionGroup != null)
		{
			foreach(KeyValuePair<string, DirectionGroup> Data in _DirectionGroupTable)
			{
				if(Data.Value == _CurrentDirectionGroup)
				{
					_CurrentDirectionGroup.SaveFile(Data.Key);
					return;
				}
			}
		}
	}

	public int GetDirectionGroupMergeCount()
	{
		return _DirectionGroupList.Count;
	}
	
	public DirectionGroup GetDirectionMergeGroup_byIndex(int Index)
	{
		if(Index < 0 || Index >= _DirectionGroupList.Count)
		{
			return null;
		}
		return _DirectionGroupList[Index];
	}
	
	public void RemoveDirectionGroupMergeAll()
	{
		_DirectionGroupList.Clear();
	}

	/// <summary>
	/// Returns an empty list when the file does not exist. Otherwise it reads an int32 count and
	/// then that many strings written by SaveFile_Merge.
	/// </summary>
	public List<string> GetMergeFiles(string FileName)
	{
		List<string> DirectionFileNameList = new List<string>();
		string DataPath = Application.dataPath + "/BattleSword/Resource/AssetFiles/CINEMA/" + FileName;
		
		if(File.Exists(DataPath))
		{
			string AssetPath = "Assets/BattleSword/Resource/AssetFiles/CINEMA/";
			AssetPath += FileName;
			
			FileStream stream = new FileStream(AssetPath, FileMode.Open, FileAccess.Read);
			if(stream != null && stream.CanRead == true)
			{
				BinaryReader reader = new BinaryReader(stream);
				int Num = reader.ReadInt32();
				for(int i=0; i<Num; ++i)
				{
					string Data = reader.ReadString();
					DirectionFileNameList.Add(Data);
				}
				reader.Close();
				stream.Close();
			}
		}

		return DirectionFileNameList;
	}

	public void LoadFile_Merge_ForDirectionTool(string FileName)
	{
		_DirectionGroupList.Clear();
		 
		List<string> DirectionFileNameList = new List<string>();
		string AssetPath = "Assets/BattleSword/Resource/AssetFiles/CINEMA/";
		AssetPath += FileName;

		FileStream stream = new FileStream(AssetPath, FileMode.Open, FileAccess.Read);
		if(stream != null && stream.CanRead == true)
		{
			BinaryReader reader = new BinaryReader(stream);
			int Num = reader.ReadInt32();
			for(int i = 0; i < Num; ++i)
			{
				string Data = reader.ReadString();
				DirectionFileNameList.Add(Data);
			}
			reader.Close();
			stream.Close();
		}
		
		// Sub-files are read from a folder named after the merge file with every ".bytes" removed.
		// For example, "Intro.bytes" listing "A.bytes" loads "Intro/A.bytes".
		string ReplaceFileName = FileName.Replace(".bytes", string.Empty);
		foreach(string Data in DirectionFileNameList)
		{
			DirectionGroup Group = new DirectionGroup(false, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f));
			Group.LoadFile_ForDirectionTool(ReplaceFileName + "/" + Data);
			_DirectionGroupList.Add(Group);
		}
	}
	
	/// <summary>
	/// Same flow as LoadFile_Merge_ForDirectionTool, but through AssetFiles. A missing asset leaves
	/// _DirectionGroupList empty.
	/// </summary>
	public void LoadFile_Merge(string FileName)
	{
		_DirectionGroupList.Clear();
		
		List<string> DirectionFileNameList = new List<string>();
		
		TextAsset Asset = ScriptSingleton<AssetFiles>.Instant.LoadAsset(FileName) as TextAsset;
		if (Asset!=null)
		{
			MemoryStream stream = new MemoryStream(Asset.bytes);
			BinaryReader reader = new BinaryReader(stream);
			int Num = reader.ReadInt32();
			for(int i=0; i<Num; ++i)
			{
				string Data = reader.ReadString();
				DirectionFileNameList.Add(Data);
			}
			reader.Close();
			stream.Close();
		}
		
		string ReplaceFileName = FileName.Replace(".bytes", string.Empty);
		foreach(string Data in DirectionFileNameList)
		{
			DirectionGroup Group = new DirectionGroup(false, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f));
			Group.LoadFile(ReplaceFileName + "/" + Data);
			_DirectionGroupList.Add(Group);
		}
	}

	public void SaveFile_Merge(string FileName, List<string> DirectionFileNameList)
	{
		string AssetPath = "Assets/BattleSword/Resource/AssetFiles/CINEMA/";
		AssetPath += FileName;
		string DataPath = Application.dataPath + "/BattleSword/Resource/AssetFiles/CINEMA/" + FileName;
		
		if(File.Exists(DataPath))
		{
			File.SetAttributes(AssetPath, FileAttributes.Normal);
		}
		
		FileStream stream = new FileStream(AssetPath, FileMode.Create, FileAccess.Write);
		BinaryWriter writer = new BinaryWriter(stream);
		
		// BinaryWriter.Write(string) writes each name with a length prefix, which is what
		// ReadString in the loaders expects.
		writer.Write(DirectionFileNameList.Count);
		for(int i=0; i<DirectionFileNameList.Count; ++i)
		{
			writer.Write(DirectionFileNameList[i]);
		}

		writer.Close();
		stream.Close();
	}
}
