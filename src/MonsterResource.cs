using UnityEngine;

/// <summary>
/// A monster's model prefab, its tint for the current element and its scale per scene kind.
/// </summary>
public struct MonsterResource
{
	public string modelPath;
	public Color color;
	public float pveScale;
	public float pvpScale;
	public float bossScale;
	public float cinemascale;

	public MonsterResource(BS_RES_MOB resource, ElementTypes elementType)
	{
		modelPath = resource.CombinePath(resource.modelPath, resource.modelFile, BS_DATA.FileTypes.Prefab);
		int rgb = resource.color[ElementData.GetElementIndex(elementType)];
		color = new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
		pveScale = resource.pveScale / 1000f;
		pvpScale = resource.pvpScale / 1000f;
		bossScale = resource.bossScale / 1000f;
		cinemascale = resource.cinemaScale / 1000f;
	}
}
