/// <summary>
/// The gauge is full at 200 or more; Add has no upper limit.
/// </summary>
class EnemyComboGauge
{
	private float gauge;

	/// <summary> 콤보 게이지 초기화 </summary>
	public void Clear()
	{
		this.gauge = 0;
	}

	/// <summary> 포스 게이지 풀 체크 </summary>
	public bool IsFull()
	{
		if (this.gauge >= 200f)
			return true;

		return false;
	}

	/// <summary> 포스게이지 증가 </summary>
	public void Add(float point)
	{
		this.gauge += point;
	}
}
