using UnityEngine;

/// <summary>
/// Keeps a world map list panel from scrolling past its items: it springs back between the first
/// item and the last page, as computed by CalcLimit from itemCount.
/// </summary>
public class WorldMapListPanelLimit : MonoBehaviour
{
	public int itemCount = 0;
	public float itemHeight = 100;
	public int pageCount = 4;
	public float strength = 10;

	private float topY = 0;
	private float bottomY = 0;

	/// <summary>
	/// Call after changing itemCount; the list goes back to its first item.
	/// </summary>
	public void CalcLimit()
	{
		topY = 0;
		bottomY = Mathf.Max(0, itemCount - pageCount) * itemHeight;
		SpringPanel.Begin(gameObject, new Vector3(transform.localPosition.x, topY, transform.localPosition.z), strength);
	}

	private void Update()
	{
		float y = transform.localPosition.y;
		if (y < topY || y > bottomY)
		{
			SpringPanel.Begin(gameObject, new Vector3(transform.localPosition.x, Mathf.Clamp(y, topY, bottomY), transform.localPosition.z), strength);
		}
	}
}
