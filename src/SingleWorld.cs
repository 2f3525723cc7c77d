/*
 * Holds one world prefab instance under this object, plus an optional skybox, weather and a
 * lightmap. Create follows a cache rule: the first build for this object's name creates every
 * asset given and registers the object in the ResourceManager cache. Later builds replace only the
 * assets whose path changed. Children are named after their asset path so DeleteObject can find
 * them by name later.
 */
using UnityEngine;
using System;

public sealed class SingleWorld : MonoBehaviour
{
    //------------------------------<<변수>>------------------------------
    private GameObject singleWorld;
    private Lightmap lightmap = new Lightmap();
    private string worldPath = string.Empty;
    private string skyboxPath = string.Empty;
    private string weatherPath = string.Empty;
    private string lightmapPath = string.Empty;

    //------------------------------<<인터페이스>>------------------------------
    public bool Create(string worldPath, string lightmapPath)
    {
        // Passing null for sky and weather means a cached object loses its current skybox and
        // weather.
        return Create(worldPath, lightmapPath, null, null);
    }

    public bool Create(string worldPath, string lightmapPath, string skyboxPath, string weatherPath)
    {
        // A null sky or weather path removes the current one; a null lightmap or world path keeps
        // it.
        if (MonoSingleton<ResourceManager>.Instant.CheckCache(gameObject.name, null))
        {
            // skybox 교체
            if (skyboxPath == null)
            {
                DeleteObject(this.skyboxPath);
                this.skyboxPath = string.Empty;
            }
            else if (!this.skyboxPath.Equals(skyboxPath))
            {
                DeleteObject(this.skyboxPath);
                CreateSky(skyboxPath);
            }

            // weather 교체
            if (weatherPath == null)
            {
                DeleteObject(this.weatherPath);
                this.weatherPath = string.Empty;
            }
            else if (!this.weatherPath.Equals(weatherPath))
            {
                DeleteObject(this.weatherPath);
                CreateWeather(weatherPath);
            }

            // lightmap 교체
            if (lightmapPath != null && !this.lightmapPath.Equals(lightmapPath))
            {
                CreateLightMap(lightmapPath);
            }

            // world 교체
            if (worldPath != null && !this.worldPath.Equals(worldPath))
            {
                // The world is found by name, since CreateWorld names it after its path.
                DeleteObject(this.worldPath);
                CreateWorld(worldPath);
            }
        }
        else
        {
            // sky
            if (skyboxPath != null)
            {
                CreateSky(skyboxPath);
            }

            // weather
            if (weatherPath != null)
            {
                CreateWeather(weatherPath);
            }

            // lightmap
            if (lightmapPath != null)
            {
                CreateLightMap(lightmapPath);
            }

            // world
            if (worldPath != null)
            {
                CreateWorld(worldPath);
            }

            // Later calls for the same object name take the replace branch above.
            MonoSingleton<ResourceManager>.Instant.InsertCache(gameObject.name, gameObject);
        }
        
        // lightmap 세팅
        if (lightmap.Count > 0)
        {
            // All renderers of the world read lightmap slot 0.
            lightmap.ChangeIndex(singleWorld, 0);
        }

        // lightmap 적용
        if (lightmap.Count > 0)
        {
            lightmap.Setting();
        }

        return true;
    }

    public bool SettingLightMap()
    {
        // Applies the loaded lightmap again; false means there is none to apply.
        if (lightmap.Count > 0)
        {
            lightmap.Setting();
            return true;
        }

        return false;
    }

    public void Show(bool show)
    {
        if (singleWorld != null)
        {
            // Does nothing before a world has been created.
            singleWorld.SetActive(show);
        }
    }

    #region " mono "
    void Awake()
    {
    }

    void OnDestroy()
    {
    }
    #endregion

    #region " asset "
    private void DeleteObject(string path)
    {
        GameObject skyBox = AssetObject.FindGameObject(gameObject, path);
        if (skyBox != null)
        {
            Destroy(skyBox);
        }
    }

    private void CreateSky(string path)
    {
        GameObject skyBox = AssetObject.CreateGameObject(path, gameObject.transform);
        if (skyBox != null)
        {
            skyBox.name = path;
            skyboxPath = path;
        }
        else
        {

        }
    }

    private void CreateWeather(string path)
    {
        GameObject weather = AssetObject.CreateGameObject(path, gameObject.transform);
        if (weather != null)
        {
            weather.name = path;
            weatherPath = path;
        }
        else
        {

        }
    }

    private void CreateLightMap(string path)
    {
        // The previous Lightmap is dropped before loading, whether or not the new texture loads.
        lightmap = new Lightmap();

        if (lightmap.LoadTexture(path))
        {
            lightmapPath = path;

        }
        else
        {

        }

    }

    private void CreateWorld(string path)
    {
        singleWorld = AssetObject.CreateGameObject(path, gameObject.transform);
        if (singleWorld != null)
        {
            singleWorld.name = path;
            // The path is stored only on success, so the next Create with the same path tries a
            // failed world again.
            worldPath = path;
        }

    }
    #endregion
}
