/*
 * Plain value holder for the asset paths a PvP scene passes to PVPSceneLoad; the scenes shown fill
 * it field by field and leave SkyboxPath and SoundPath null.
 */
using UnityEngine;

public struct BattlePVPData
{
	public string	WorldPath;
	public string	LightmapPath;
	public string	SkyboxPath;
	public string	WeatherPath;
	public string	CameraPath;
	public string	LightPath;
	public string	SoundPath;
	
	// ================================================================================
	public BattlePVPData( string	WorldPath, string LightmapPath, string SkyboxPath, string WeatherPath,
	                      string CameraPath, string LightPath, string SoundPath)
	{
		this.WorldPath = WorldPath;
		this.LightmapPath = LightmapPath;
		this.SkyboxPath = SkyboxPath;
		this.WeatherPath = WeatherPath;
		this.CameraPath = CameraPath;
		this.LightPath = LightPath;
		this.SoundPath = SoundPath;
	}
}
