/*
 * Keeps a Vector3 that Apply moves from the initial value through the _scalar3 of each key in
 * _EventList, and GetCurScalar3 reads the result.
 */
using UnityEngine;

/// <summary>
/// Interpolates a Vector3 linearly between TransformerEvent_Scalar3 keys.
/// </summary>
public class Transformer_Scalar3 : Transformer
{
	Vector3 _Initial;
	Vector3 _Cur;

	public Transformer_Scalar3(Vector3 initial)
	{
		_Initial = initial;
		_Cur = initial;
	}

	public Vector3 GetCurScalar3()
	{
		return _Cur;
	}

	protected override void Apply(int segment, float rate)
	{
		if (segment == 0)
		{
			_Cur = _Initial;
			return;
		}
		// Segment n runs from key n-2 (or the initial value when n is 1) to key n-1: keys (0,0,0)
		// and (2,4,6) at segment 2 and rate 0.5 give (1,2,3).
		Vector3 from = (segment > 1) ? ((TransformerEvent_Scalar3)_EventList[segment - 2])._scalar3 : _Initial;
		_Cur = Vector3.Lerp(from, ((TransformerEvent_Scalar3)_EventList[segment - 1])._scalar3, rate);
	}
}
