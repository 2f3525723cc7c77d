/// <summary>
/// Bridges the baked camera track's completion to DirectionMove.OnDone.
/// </summary>
public class DirectionMove_Callback : Transformer_Callback
{
	DirectionMove _DirectionMove;

	public DirectionMove_Callback(DirectionMove directionMove)
	{
		_DirectionMove = directionMove;
	}

	public override void OnCompleteEventDone(TransformerEvent eventValue)
	{
		_DirectionMove.OnDone();
	}
}
