/*
 * Builds a preview scene for one spot record. Load looks the record up in the shared table, clears
 * what the previous load built, and places three copies of the map prefab under this object, or
 * one copy in the middle slot when the map path contains "BOSS". It also sets up a shared
 * lightmap, weather and a skybox. Every renderer of a copy gets a MeshCollider on the
 * DirectionTool_BackGround layer, which is the only layer GetPickingPosition and GetWorldHeight
 * raycast against. SetRotation turns the copies about the X axis, 36 degrees apart, relative to
 * the rotation each copy had when it was created.
 */
using UnityEngine;
using System;

public class DirectionWorld : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static DirectionWorld Instance = null;

    private BS_RES_SPOT _BS_RES_SPOT;
    /// <summary>
    /// Slot i of this array and of _OriginWorldRotation belong to the same map copy; the stored
    /// rotation is captured right after creation and is the base that UpdateWorldRotation
    /// multiplies onto.
    /// </summary>
    private GameObject[] _GameObject_WorldObject = new GameObject[3];
    private Quaternion[] _OriginWorldRotation = new Quaternion[3];
    private GameObject _GameObject_SkyBox;
    private GameObject _GameObject_Weather;
	/// <summary>
	/// Position of the middle copy's Direction_point child from the last load that found one; it is
	/// not cleared when a later map has no such child.
	/// </summary>
	private Vector3 _Map_Direction_Point = Vector3.zero;
	private float _WorldRotation;
    private Lighting lighting;
    /// <summary>
    /// Spot ID of the last Load call; it starts at 0.
    /// </summary>
    private int WolrdResSpotID;

    void Awake()
    {
        Instance = this;
        // Creates the Lighting component and loads the shared mission light prefab into it;
        // OnDestroy removes it again.
        lighting = AssetObject.CreateComponent<Lighting>(gameObject.transform);
        if (lighting != null)
        {
            lighting.Create("WORLD/MISSION/Common/Mission_Light.prefab");
        }
    }

    void OnDestroy()
    {
        if (lighting != null)
        {
            AssetObject.RemoveComponent<Lighting>();
            lighting = null;
        }
    }

    void Update()
    {       
    }

	void ResetWorld()
    {
        if(_GameObject_WorldObject != null)
        {
            for(int idx=0;idx<3;++idx)
            {
                if(_GameObject_WorldObject[idx] != null)
                {
                    // The second argument allows assets to be destroyed as well as scene
                    // instances.
                    DestroyImmediate(_GameObject_WorldObject[idx], true);
                }
            }
        }
        
        if(_GameObject_SkyBox != null)
        {
            DestroyImmediate(_GameObject_SkyBox, true);
        }

        if(_GameObject_Weather != null)
        {
            DestroyImmediate(_GameObject_Weather, true);
        }
    }

    public void Load(int WolrdResSpotID)
    {
        // A call with the current ID returns at once, including 0 before any load. The ID is
        // stored before the lookup, so an ID whose record was not found is not retried.
        if (this.WolrdResSpotID != WolrdResSpotID)
            this.WolrdResSpotID = WolrdResSpotID;
        else
            return;

        _BS_RES_SPOT = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_SPOT>(WolrdResSpotID);
	    
        if(_BS_RES_SPOT != null)
        {
            // The old copies, weather and skybox are destroyed only once a record is found; a
            // missing record leaves the previous scene in place.
            ResetWorld();

            // There are three lightmap slots, all holding the same texture, so each copy's
            // renderers can point at their own slot index.
            LightmapData[] light_Map_Data = new LightmapData[3];
            Texture2D light_map_Text2D = (Texture2D)ScriptSingleton<AssetFiles>.Instant.LoadAsset(_BS_RES_SPOT.CombinePath(_BS_RES_SPOT.resMapPath, _BS_RES_SPOT.lightmapFile, BS_DATA.FileTypes.LightMap));
            GameObject World_GameObject = (GameObject)ScriptSingleton<AssetFiles>.Instant.LoadAsset(_BS_RES_SPOT.CombinePath(_BS_RES_SPOT.resMapPath, _BS_RES_SPOT.mapFile, BS_DATA.FileTypes.Prefab));

			if(_BS_RES_SPOT.resMapPath.Contains("BOSS") == false)
			{
				for(int index = 0; index < 3 ; ++index)
				{
					light_Map_Data[index] = new LightmapData();
					light_Map_Data[index].lightmapFar = light_map_Text2D;
					
					if(World_GameObject != null)
					{
						_GameObject_WorldObject[index] = AssetObject.CreateGameObject(World_GameObject, gameObject.transform); 
						_OriginWorldRotation[index] = _GameObject_WorldObject[index].gameObject.transform.rotation;

	                    Renderer[] renderList = _GameObject_WorldObject[index].GetComponentsInChildren<Renderer>();
	                    for (int i = 0, max = renderList.Length; i < max; i++)
	                    {
	                        // Copy 0 uses slot 0, copy 1 uses slot 1 and copy 2 uses slot 2.
	                        renderList[i].lightmapIndex = index;
	                    }

                        int filter_Layer = LayerMask.NameToLayer("DirectionTool_BackGround");
                        // Passing true includes inactive children, so hidden parts also get
                        // colliders and the background layer.
                        Renderer[] child_Renders_List = _GameObject_WorldObject[index].GetComponentsInChildren<Renderer>(true);
                        foreach (Renderer render in child_Renders_List)
                        {
                            // The colliders make these meshes hittable by the raycasts in
                            // GetPickingPosition and GetWorldHeight.
                            render.gameObject.AddComponent<MeshCollider>();
                            render.gameObject.layer = filter_Layer;
                        }
					}			
				}
			}
			else
			{
				for(int index = 0; index < 3 ; ++index)
				{
					light_Map_Data[index] = new LightmapData();
					light_Map_Data[index].lightmapFar = light_map_Text2D;
				}
				
				if(World_GameObject != null)
				{
					// A boss map fills only the middle slot, so the Direction_point lookup below
					// still finds it.
					_GameObject_WorldObject[1] = AssetObject.CreateGameObject(World_GameObject, gameObject.transform); 
					_OriginWorldRotation[1] = _GameObject_WorldObject[1].gameObject.transform.rotation;
					
					Renderer[] renderList = _GameObject_WorldObject[1].GetComponentsInChildren<Renderer>();
					for (int i = 0, max = renderList.Length; i < max; i++)
					{
						// All renderers of the single copy read lightmap slot 0.
						renderList[i].lightmapIndex = 0;
					}

                    int filter_Layer = LayerMask.NameToLayer("DirectionTool_BackGround");
                    Renderer[] child_Renders_List = _GameObject_WorldObject[1].GetComponentsInChildren<Renderer>(true);
                    foreach (Renderer render in child_Renders_List)
                    {
                        render.gameObject.AddComponent<MeshCollider>();
                        render.gameObject.layer = filter_Layer;
                    }
				}	
			}
			
			if(_GameObject_WorldObject[1] != null)
			{
				int child_Count = _GameObject_WorldObject[1].transform.childCount;
				// Only direct children are searched, and the first one named Direction_point wins.
				for(int index = 0 ; index < child_Count ; ++index)
				{
                    Transform child_Transform = _GameObject_WorldObject[1].transform.GetChild(index);
					if(child_Transform != null && child_Transform.gameObject.name == "Direction_point")
					{
						_Map_Direction_Point = child_Transform.position;
						break;
					}
				}
			}			
			
			// This is assigned after the renderer indices are set, and it always has three
			// entries, even for a boss map.
			LightmapSettings.lightmaps = light_Map_Data;

            GameObject weatherGameObject = (GameObject)ScriptSingleton<AssetFiles>.Instant.LoadAsset(_BS_RES_SPOT.CombinePath(_BS_RES_SPOT.resMapPath, _BS_RES_SPOT.weatherFile, BS_DATA.FileTypes.Prefab));
            if (weatherGameObject != null)
            {
                // Weather and skybox are created through the overload that takes no parent
                // transform.
                _GameObject_Weather = AssetObject.CreateGameObject(weatherGameObject);
            }

            GameObject skyBoxGameObject = (GameObject)ScriptSingleton<AssetFiles>.Instant.LoadAsset(_BS_RES_SPOT.CombinePath(_BS_RES_SPOT.skyboxPath, _BS_RES_SPOT.skyboxFile, BS_DATA.FileTypes.Prefab));
            if (skyBoxGameObject != null)
            {
                _GameObject_SkyBox = AssetObject.CreateGameObject(skyBoxGameObject);
            }

			// Boss maps keep the prefab's own rotation until SetRotation is called.
			if(_BS_RES_SPOT.resMapPath.Contains("BOSS") == false)
            	UpdateWorldRotation();
        }        
    }
    
    public void SetRotation(float Rotation)
    {
        // Stores the angle and applies it at once; a later Load of a normal map reuses the stored
        // angle.
        _WorldRotation = Rotation;
        UpdateWorldRotation();
    }

    public void UpdateWorldRotation()
    {
        for(int idx=0;idx<3;++idx)
        {
            if(_GameObject_WorldObject[idx] != null)
            {
                // Copy idx turns by _WorldRotation - 36 + idx * 36 degrees about X. With a
                // rotation of 10, copies 0, 1 and 2 turn by -26, 10 and 46 degrees.
                Quaternion QUT = Quaternion.AngleAxis(_WorldRotation - 36.0f + idx * 36.0f, new Vector3(1.0f, 0.0f, 0.0f));
                // Multiplying onto the creation rotation rather than the current one keeps
                // repeated calls from adding up.
                _GameObject_WorldObject[idx].transform.rotation = _OriginWorldRotation[idx] * QUT;
            }
        }
    }

    public BS_RES_SPOT GetCurrWorldResSpot()
    {
        return _BS_RES_SPOT;
    }
	
	public Vector3 GetDirection_Point()
	{
		return _Map_Direction_Point;
	}

    public Vector3 GetPickingPosition()
    {
        // Needs a camera tagged MainCamera; the ray passes through the current mouse position.
        Ray ray_Direction = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit_Direction;
        // Shifting 1 by the layer index turns it into a mask, so only the background meshes are
        // hit.
        LayerMask background_Layer = 1 << LayerMask.NameToLayer("DirectionTool_BackGround");
        if (Physics.Raycast(ray_Direction, out hit_Direction, 100000f, background_Layer))
        {
            return hit_Direction.point;
        }
        else
        {
            // A miss returns the origin, which callers cannot tell apart from a real hit at the
            // origin.
            return new Vector3(0, 0, 0);
        }
    }

    public float GetWorldHeight(float x, float y, float z)
    {
        // The ray starts 5 units above the given point and casts straight down, so surfaces more
        // than 5 units above y are not found.
        Ray ray_Direction = new Ray(new Vector3(x, y + 5, z), new Vector3(0, -1f, 0));
        RaycastHit hit_Direction;
        LayerMask background_Layer = 1 << LayerMask.NameToLayer("DirectionTool_BackGround");
        if (Physics.Raycast(ray_Direction, out hit_Direction, 100000f, background_Layer))
        {
            return hit_Direction.point.y;
        }
        else
        {
            // A miss reads as height 0.
            return 0;
        }
    }
}
