using UnityEngine;
using System.IO;

/// <summary>
/// One point of a camera path: an end point reached at _Time, or a Bezier controller.
/// </summary>
public class DirectionMoveInfo
{
	public Vector3 _Pos;
	public float _Time;
	public bool _IsController;

	public DirectionMoveInfo()
	{
	}

	public DirectionMoveInfo(Vector3 pos, float time, bool isController)
	{
		_Pos = pos;
		_Time = time;
		_IsController = isController;
	}

	/// <summary>
	/// Read order must match SaveFile: position x, y, z, time, controller flag.
	/// </summary>
	public void LoadFile(BinaryReader br)
	{
		_Pos = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
		_Time = br.ReadSingle();
		_IsController = br.ReadBoolean();
	}

	public void SaveFile(BinaryWriter bw)
	{
		bw.Write(_Pos.x);
		bw.Write(_Pos.y);
		bw.Write(_Pos.z);
		bw.Write(_Time);
		bw.Write(_IsController);
	}
}
