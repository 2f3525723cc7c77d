/*
 * Keeps one sound object per direction sound event and one per asset path, creating each on first
 * request and reusing it afterwards. Playback is started by key through OnPlay, while Update ticks
 * only the event-keyed objects. The stop and remove methods differ in whether background sounds
 * are spared and whether the maps are emptied.
 */
using System.Collections.Generic;

public class DirectionSoundObjectManager
{
    private Dictionary<DirectionSound_Event, DirectionSoundObject> _DirectionSoundObjects           = new Dictionary<DirectionSound_Event, DirectionSoundObject>();
    private Dictionary<string, DirectionSoundObject> _DirectionSoundObjects_ForString               = new Dictionary<string, DirectionSoundObject>();

    public DirectionSoundObjectManager()
    {
        
    }

    public void Update()
    {
        foreach (KeyValuePair<DirectionSound_Event, DirectionSoundObject> Objs in _DirectionSoundObjects)
        {
            Objs.Value.Update();
        }
    }

    /// <summary>
    /// Repeated calls for the same event are ignored, so each event has at most one object; OnPlay
    /// for an event never added does nothing.
    /// </summary>
    public void AddSound(DirectionSound_Event SoundEvent)
    {
        if (_DirectionSoundObjects.ContainsKey(SoundEvent) == false)
        {
            DirectionSoundObject pObj = new DirectionSoundObject(this, SoundEvent);

            _DirectionSoundObjects.Add(SoundEvent, pObj);
        }
    }

    public void AddSound(string Path)
    {
        if (_DirectionSoundObjects_ForString.ContainsKey(Path) == false)
        {
            DirectionSoundObject pObj = new DirectionSoundObject(this, Path);

            _DirectionSoundObjects_ForString.Add(Path, pObj);
        }
    }

    /// <summary>
    /// Background event sounds are neither stopped nor destroyed here, yet Clear still drops them
    /// from the map with the rest; all path-keyed sounds are stopped and destroyed.
    /// </summary>
    public void RemoveSoundAll()
    {
        foreach (KeyValuePair<DirectionSound_Event, DirectionSoundObject> pDirectionSoundObject in _DirectionSoundObjects)
        {
            if (pDirectionSoundObject.Key._IsBGSound == false)
            {
                pDirectionSoundObject.Value.OnStop();
                pDirectionSoundObject.Value.OnDestroy();
            }
        }
        _DirectionSoundObjects.Clear();

        foreach (KeyValuePair<string, DirectionSoundObject> pDirectionSoundObject in _DirectionSoundObjects_ForString)
        {
            pDirectionSoundObject.Value.OnStop();
            pDirectionSoundObject.Value.OnDestroy();
        }
        _DirectionSoundObjects_ForString.Clear();
    }

    //Ingame이나 다른 Direction으로 넘어갈 때 사운드가 안끊기는 버그가 있어서 처리
    public void StopSoundAll()
    {
        // Stops without destroying or removing, so the same objects can be played again later;
        // background event sounds are left untouched.
        foreach (KeyValuePair<DirectionSound_Event, DirectionSoundObject> pDirectionSoundObject in _DirectionSoundObjects)
        {
            if (pDirectionSoundObject.Key._IsBGSound == false)
            {
                pDirectionSoundObject.Value.OnStop();
            }
        }

        foreach (KeyValuePair<string, DirectionSoundObject> pDirectionSoundObject in _DirectionSoundObjects_ForString)
        {
            pDirectionSoundObject.Value.OnStop();
        }
    }

    //Tool에서 사용시 Old Data가 존재 할 수 있으므로, BGM에 대한 처리를 무시하고 죽여야함
    public void RemoveSoundAll_FotTool()
    {
        // Unlike RemoveSoundAll, this stops and destroys every event sound before clearing,
        // whatever its background flag.
        foreach (KeyValuePair<DirectionSound_Event, DirectionSoundObject> pDirectionSoundObject in _DirectionSoundObjects)
        {
            pDirectionSoundObject.Value.OnStop();
            pDirectionSoundObject.Value.OnDestroy();
        }
        _DirectionSoundObjects.Clear();

        foreach (KeyValuePair<string, DirectionSoundObject> pDirectionSoundObject in _DirectionSoundObjects_ForString)
        {
            pDirectionSoundObject.Value.OnStop();
            pDirectionSoundObject.Value.OnDestroy();
        }
        _DirectionSoundObjects_ForString.Clear();
    }

    public void OnPlay(DirectionSound_Event SoundEvent)
    {
        if (_DirectionSoundObjects.ContainsKey(SoundEvent) == true)
        {
            _DirectionSoundObjects[SoundEvent].OnPlay();
        }
    }

    public void OnPlay(string Path)
    {
        if (_DirectionSoundObjects_ForString.ContainsKey(Path) == true)
        {
            _DirectionSoundObjects_ForString[Path].OnPlay();
        }
    }

    public void OnDone_DirectionSoundObject(DirectionSoundObject directionSoundObject)
    {
        
    }
}
