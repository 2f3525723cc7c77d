/*
 * Keeps a float that Apply moves from the initial value through the _scalar of each key in
 * _EventList, and GetCurScalar reads the result.
 */
using UnityEngine;

/// <summary>
/// Interpolates a float linearly between TransformerEvent_Scalar keys.
/// </summary>
public class Transformer_Scalar : Transformer
{
	float _Initial;
	float _Cur;

	public Transformer_Scalar(float initial)
	{
		_Initial = initial;
		_Cur = initial;
	}

	public float GetCurScalar()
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
		// Segment n runs from key n-2 (or the initial value when n is 1) to key n-1: keys 10 and
		// 20 at segment 2 and rate 0.5 give 15.
		float from = (segment > 1) ? ((TransformerEvent_Scalar)_EventList[segment - 2])._scalar : _Initial;
		_Cur = Mathf.Lerp(from, ((TransformerEvent_Scalar)_EventList[segment - 1])._scalar, rate);
	}
}
