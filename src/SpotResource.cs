/// <summary>
/// Asset paths of a spot's battle world, from its BS_RES_SPOT row; a part the row leaves empty is
/// null.
/// </summary>
public sealed class SpotResource
{
	public string worldPath { get; private set; }
	public string lightmapPath { get; private set; }
	public string weatherPath { get; private set; }
	public string skyboxPath { get; private set; }
	public string cameraPath { get; private set; }
	public string soundID { get; private set; }

	public SpotResource(BS_RES_SPOT res)
	{
		if (res != null)
		{
			worldPath = res.CombinePath(res.resMapPath, res.mapFile, BS_DATA.FileTypes.Prefab);
			lightmapPath = res.CombinePath(res.resMapPath, res.lightmapFile, BS_DATA.FileTypes.LightMap);
			weatherPath = res.CombinePath(res.resMapPath, res.weatherFile, BS_DATA.FileTypes.Prefab);
			skyboxPath = res.CombinePath(res.skyboxPath, res.skyboxFile, BS_DATA.FileTypes.Prefab);
			cameraPath = res.CombinePath(res.cameraPath, res.cameraFile, BS_DATA.FileTypes.Prefab);
			soundID = res.soundID;
		}
	}
}
