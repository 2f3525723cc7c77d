/*
 * Scrolls an endless strip of ground made of four copies of one world prefab, set 36 degrees apart
 * about the X axis, while characters on the strip turn with it. Create either builds the assets
 * or, for an object already in the ResourceManager cache, swaps only the sky, weather, lightmap
 * and world whose paths changed. It then applies the lightmap and resets the run state.
 * InsertCharacter places a character ahead by a share of 15 degrees, and Play turns everything by
 * that amount over the same share of 2.75 seconds. When the time runs out, Update commits the
 * final angles, hands the oldest of several characters back to the manager and reports the stop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class LoopWorld : MonoBehaviour
{
    //------------------------------<<변수>>------------------------------
    private LoopWorldManager manager;
    /* 월드 */
    private readonly int PieceCount = 4;
    /// <summary>
    /// This is negative, so the strip and the characters turn toward smaller angles.
    /// </summary>
    private readonly float Direction = -1.0f;
    private readonly float PieceDegree = 36.0f;
    private readonly float StartDegree = 270.0f;
    private readonly float CharacterDegree = 15.0f;
    private readonly float DefaultPlayTime = 2.75f;
    /// <summary>
    /// Set in Claer: a piece whose angle falls to finishDegree (198) is moved on to restartDegree
    /// (342).
    /// </summary>
    private float finishDegree = 0.0f;
    private float restartDegree = 0.0f;
    /// <summary>
    /// Offset of the current run, moving from 0 toward -targetDistance; it is added to the stored
    /// angles and written into them only by Stop.
    /// </summary>
    private float currentDegree = 0.0f;
    private float targetDistance = 0.0f;
    private float targetPlayTime = 0.0f;
    /// <summary>
    /// Ratio from the last InsertCharacter; it scales both the angle and the time of the next Play.
    /// </summary>
    private float distanceRatio = 0.0f;
    private string worldPath = string.Empty;
    private string skyboxPath = string.Empty;
    private string weatherPath = string.Empty;
    private string lightmapPath = string.Empty;    
    private SimpleTimer timer = new SimpleTimer();
    private Lightmap lightmap = new Lightmap();
    private List<float> worldDegreeList = new List<float>();
    private List<float> characterDegreeList = new List<float>();
    private List<GameObject> worldPieceList = new List<GameObject>();
    private List<BaseCharacter> characterList = new List<BaseCharacter>();

    //------------------------------<<프로퍼티>>------------------------------
    public bool IsPlaying { get { return enabled; } }

    //------------------------------<<인터페이스>>------------------------------
    public bool Create(LoopWorldManager manager, string worldPath, string lightmapPath, string skyboxPath, string weatherPath)
    {
        this.manager = manager;

        // A cached object already holds its assets, so only the pieces whose path differs are
        // replaced. A null sky or weather path removes the current one, while a null lightmap or
        // world path keeps it.
        if (MonoSingleton<ResourceManager>.Instant.CheckCache(gameObject.name, null))
        {
            // skybox 교체
            if (skyboxPath == null)
            {
                // DeleteObject finds the child by name, which works because CreateSky names the
                // object after its path.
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
                // The pieces are destroyed through the list, since they are not named after their
                // path.
                DeleteWorld(this.worldPath);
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

            // The object is registered under its own name, so the next Create for the same name
            // takes the swap branch.
            MonoSingleton<ResourceManager>.Instant.InsertCache(gameObject.name, gameObject);
        }
        
        // lightmap 세팅
        if (lightmap.Count > 0)
        {
            for (int i = 0; i < PieceCount; ++i)
            {
                // Every piece reads lightmap slot 0.
                lightmap.ChangeIndex(worldPieceList[i], 0);
            }
        }

        // lightmap 적용
        if (lightmap.Count > 0)
        {
            lightmap.Setting();
        }

        // Resets the characters and the run state after every build, cached or not.
        Claer();

        return true;
    }

    public void InsertCharacter(BaseCharacter character, float distanceRatio)
    {
        // For example, a ratio of 0.5 places the character 7.5 degrees ahead, which is exactly how
        // far the next Play turns.
        float characterDegree = CharacterDegree * distanceRatio;

        characterList.Add(character);
        characterDegreeList.Add(characterDegree);
        // Rotate turns from the current rotation; UpdatePosition later overwrites it with the
        // stored angle plus the run offset.
        character.transform.Rotate(new Vector3(characterDegree, 0, 0));

        // Only the last inserted ratio counts for Play.
        this.distanceRatio = distanceRatio;
    }

    public void Play()
    {
        // A call made while a run is in progress is ignored.
        if (!timer.isPlaying)
        {
            timer.Start();
            // With a ratio of 2 the run covers 30 degrees in 5.5 seconds, so the speed stays at 15
            // degrees per 2.75 seconds whatever the ratio.
            targetDistance = CharacterDegree * distanceRatio;
            targetPlayTime = DefaultPlayTime * distanceRatio;
            // Enabling the component lets Unity call Update, which drives the run; IsPlaying reads
            // the same flag.
            enabled = true;
        }
    }

    public void Stop()
    {
        if (timer.isPlaying)
        {
            enabled = false;
            // Snaps to the exact end offset, so a last frame that fell short doesn't leave the
            // strip between positions.
            currentDegree = targetDistance * Direction;
            // Removed before the commit so the outgoing character is not rotated again.
            RemoveCharacter();
            // Passing true folds the offset into the stored angles, so the next run measures its
            // offset from these positions.
            UpdatePosition(true);
            timer.Stop();
        }
    }

    public void ShowBlock(bool show)
    {
        foreach (GameObject world in worldPieceList)
        {
            // Toggles each piece's HIDE_OBJECT child where one exists.
            GameObject block = AssetObject.FindGameObject(world, "HIDE_OBJECT");
            if (block != null)
            {
                block.SetActive(show);
            }
        }
    }

    #region " mono "
    void Awake()
    {
        Claer();
    }

    void OnDestroy()
    {
    }
    #endregion

    private void Claer()
    {
        characterDegreeList.Clear();
        characterList.Clear();

        // With the fixed values, finish is 270 - 72 = 198 and restart is 270 + 72 = 342.
        finishDegree = StartDegree - (PieceDegree * 2);
        restartDegree = StartDegree + (PieceDegree * (PieceCount - 2));
        distanceRatio = 1.0f;
        targetPlayTime = DefaultPlayTime;
        enabled = false;
        // A world reused from the cache may have been left turning by a battle that was left.
        timer.Stop();
    }

    private void RemoveCharacter()
    {
        // The last remaining character is kept, so a run that had one still has one afterwards.
        if (characterList.Count > 1)
        {
            if (manager != null)
            {
                // The manager is told about the oldest character before it is dropped.
                manager.RemovedCharacterFromWorld(characterList[0]);
            }

            // Both lists are shifted together so each index keeps pairing a character with its
            // angle.
            characterList.RemoveAt(0);
            characterDegreeList.RemoveAt(0);
        }
    }

    //------------------------------<<Mono>>------------------------------
    void Update()
    {
        // 플레이 시간보다 타이머 시간이 크면.
        if (timer.IsExpired(targetPlayTime))
        {
            // Stop snaps to the end position and commits it before the manager is told.
            Stop();

            if(manager != null)
            {
                manager.StoppedLoopWorld();
            }
        }
        else
        {
            // 타이머 시간으로 각도 업데이트
            currentDegree = targetDistance * (timer.GetTime() / targetPlayTime) * Direction;
            // Draws the in-between offset without storing it; the linear offset above reaches
            // -targetDistance when the timer reaches the play time.
            UpdatePosition(false);
        }
    }

    private void UpdatePosition(bool change)
    {
        // 월드 조각 회전 처리
        for (int i = 0; i < PieceCount; ++i)
        {
            float degree = worldDegreeList[i] + currentDegree;

            // A piece that has turned down to 198 degrees jumps ahead by 144 degrees, the span of
            // four pieces. For example, a piece stored at 234 with an offset of -36 is rebased to
            // 378 and drawn at 342, at the far end of the strip.
            if (degree <= finishDegree)
            {
                // The stored base changes even on frames that do not commit, so the jump happens
                // once rather than on every frame.
                worldDegreeList[i] = restartDegree + (worldDegreeList[i] - finishDegree);
                degree = worldDegreeList[i] + currentDegree;
            }

            if (change)
            {
                worldDegreeList[i] = degree;
            }

            // Euler sets an absolute rotation, so each piece is always drawn at its stored angle
            // plus the offset.
            worldPieceList[i].transform.rotation = Quaternion.Euler(new Vector3(degree, 0, 0));
        }

        // 주인공 위치 처리
        for (int i = 0; i < characterList.Count; ++i)
        {
            // Characters are never wrapped; their angles only move by each run's distance.
            float characterDegree = characterDegreeList[i] + currentDegree; ;

            if (change)
            {
                characterDegreeList[i] = characterDegree;
            }            

            characterList[i].transform.rotation = Quaternion.Euler(new Vector3(characterDegree, 0, 0));
        }
    }
    #region " asset "
    private void DeleteObject(string path)
    {
        // Finds the child by name; CreateSky and CreateWeather name their objects after their path
        // so this lookup works.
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
            // The path is recorded only on success, so after a failed create the next Create with
            // the same path tries again.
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

    // lightmap 생성
    private void CreateLightMap(string path)
    {
        // The previous Lightmap is replaced before loading, whether or not the new texture loads.
        lightmap = new Lightmap();

        if (lightmap.LoadTexture(path))
        {
            lightmapPath = path;
        }
        else
        {
        }
    }

    // world 삭제
    private void DeleteWorld(string path)
    {
        foreach (GameObject world in worldPieceList)
        {
            Destroy(world);
        }

        worldPieceList.Clear();
        worldDegreeList.Clear();
    }

    // world 생성
    private void CreateWorld(string path)
    {
        for (int i = 0; i < PieceCount; ++i)
        {
            GameObject world = AssetObject.CreateGameObject(path, gameObject.transform);

            if (world != null)
            {
                // Pieces start 36 degrees apart: 234, 270, 306 and 342 for i from 0 to 3.
                float degree = StartDegree + ((i * PieceDegree) - PieceDegree);
                world.transform.rotation = Quaternion.Euler(new Vector3(degree, 0, 0));

                worldPieceList.Add(world);
                worldDegreeList.Add(degree);
            }
        }
    }
    #endregion
}
