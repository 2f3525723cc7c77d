using UnityEngine;

/// <summary>
/// Cubic Bezier path: the start point, then events in threes (two controllers, then the end point
/// whose time closes the segment). Each end point starts the next segment.
/// </summary>
public class Transformer_Bazier4 : Transformer
{
	Vector3 _Initial;
	Vector3 _Cur;

	public Transformer_Bazier4(Vector3 initial)
	{
		_Initial = initial;
		_Cur = initial;
	}

	protected override int SegmentSize { get { return 3; } }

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
		int end = segment * 3 - 1;
		Vector3 p0 = (segment > 1) ? Point(end - 3) : _Initial;
		Vector3 p1 = Point(end - 2);
		Vector3 p2 = Point(end - 1);
		Vector3 p3 = Point(end);
		float u = 1 - rate;
		_Cur = (u * u * u) * p0 + (3 * u * u * rate) * p1 + (3 * u * rate * rate) * p2 + (rate * rate * rate) * p3;
	}

	Vector3 Point(int index)
	{
		return ((TransformerEvent_Scalar3)_EventList[index])._scalar3;
	}
}
