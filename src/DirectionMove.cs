/*
 * Builds and plays a camera movement path from an ordered list of DirectionMoveInfo points. Points
 * are grouped into four-point cubic Bezier segments: the first and last points of each group are
 * ends, and the two inner points are controls. ReLoad samples the curve with a Transformer_Bazier4
 * in 1/60 steps and measures the length it covers. It then re-keys the _Pos transformer so that
 * time is spent in proportion to distance along the curve. After ReLoad and OnPlay, each Update
 * advances _Pos and stores the sampled position for GetCameraMoveValue, and the point list, timing
 * mode and total time go to and from a binary file in a fixed order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

#region DirectionMove.
public class DirectionMove
{
    /// <summary>
    /// When true, ReLoad times each segment from the _Time of its own points; when false, the whole
    /// path is spread evenly over _EntireTime.
    /// </summary>
    private bool _IsBlockTimeUse;
    private DirectionGroup _DirectionGroup;
    public eCameraMoveType _eCameraMoveType;
    private bool _IsPlaying;
    private List<DirectionMoveInfo> _DirectionMoveInfoList = new List<DirectionMoveInfo>();
    /// <summary>
    /// Total duration used by ReLoad_Entire, before it is multiplied by _FrameRate; saved and
    /// loaded with the file.
    /// </summary>
    private float _EntireTime = 2.0f;
    /// <summary>
    /// Holds the re-timed path built by ReLoad; after Update, its current value is what
    /// GetCameraMoveValue returns.
    /// </summary>
    private Transformer_Scalar3 _Pos = new Transformer_Scalar3(new Vector3(0, 0, 0));
    private Vector3 _MoveValue = new Vector3(0, 0, 0);
    /// <summary>
    /// Multiplies every time that ReLoad computes, so set it before ReLoad for it to take effect;
    /// SaveFile does not write it.
    /// </summary>
    private float _FrameRate = 1.0f;

    #region Public.
    /// <summary>
    /// Leaves the point list empty, so ReLoad adds no keys to _Pos until points are inserted or
    /// loaded.
    /// </summary>
    public DirectionMove()
    {
        _Pos.SetCallback(new DirectionMove_Callback(this));
    }


    /// <summary>
    /// Seeds the list with a default four-point segment for the two handled move types; any other
    /// type leaves the list empty.
    /// </summary>
    public DirectionMove(eCameraMoveType eType, Vector3 vCameraPos, Vector3 vCameraDir)
    {
        _eCameraMoveType = eType;

        switch (eType)
        {
            case eCameraMoveType.eCameraMove_Pos:
                {
                    Initialize_CameraPos(vCameraPos, vCameraDir);
                }
                break;
            case eCameraMoveType.eCameraMove_Target:
                {
                    Initialize_CameraTarget(vCameraPos, vCameraDir);
                }
                break;
            default:
                break;
        }

        _Pos.SetCallback(new DirectionMove_Callback(this));
    }

    void Initialize_CameraPos(Vector3 vCameraPos, Vector3 vCameraDir)
    {
        vCameraDir.Normalize();
        Vector3 vTarget = vCameraPos + vCameraDir * 0.5f;
        Vector3 c = Vector3.Cross(new Vector3(0, 1, 0), vCameraDir);
        c.Normalize();

        DirectionMoveInfo obj = null;

        Vector3 offset = c * -0.9f;
        obj = new DirectionMoveInfo(vTarget + offset, 0, false);
        _DirectionMoveInfoList.Add(obj);

        offset = c * -0.8f;
        obj = new DirectionMoveInfo(vTarget + offset, 0, true);
        _DirectionMoveInfoList.Add(obj);

        offset = c * 0.8f;
        obj = new DirectionMoveInfo(vTarget + offset, 0, true);
        _DirectionMoveInfoList.Add(obj);

        offset = c * 0.9f;
        obj = new DirectionMoveInfo(vTarget + offset, 2, false);
        _DirectionMoveInfoList.Add(obj);
    }

    /// <summary>
    /// Same layout as Initialize_CameraPos, but the segment sits 2.0 units in front of the camera
    /// instead of 0.5.
    /// </summary>
    void Initialize_CameraTarget(Vector3 vCameraPos, Vector3 vCameraDir)
    {
        vCameraDir.Normalize();
        Vector3 vTarget = vCameraPos + vCameraDir * 2.0f;
        Vector3 c = Vector3.Cross(new Vector3(0, 1, 0), vCameraDir);
        c.Normalize();

        DirectionMoveInfo obj = null;

        Vector3 offset = c * -0.9f;
        obj = new DirectionMoveInfo(vTarget + offset, 0, false);
        _DirectionMoveInfoList.Add(obj);

        offset = c * -0.8f;
        obj = new DirectionMoveInfo(vTarget + offset, 0, true);
        _DirectionMoveInfoList.Add(obj);

        offset = c * 0.8f;
        obj = new DirectionMoveInfo(vTarget + offset, 0, true);
        _DirectionMoveInfoList.Add(obj);

        offset = c * 0.9f;
        obj = new DirectionMoveInfo(vTarget + offset, 2, false);
        _DirectionMoveInfoList.Add(obj);
    }


    /// <summary>
    /// Advances _Pos by deltaTime and caches its current position in _MoveValue.
    /// </summary>
    public void Update(float deltaTime)
    {
        _Pos.Update(deltaTime);
        _MoveValue = _Pos.GetCurScalar3();
    }
    #endregion


    


    #region Set/Get Value.
    public void SetFrameRate(float FrameRate)
    {
        _FrameRate = FrameRate;
    }

    public float GetFrameRate()
    {
        return _FrameRate;
    }

    public void SetDirectionGroup(DirectionGroup Group)
    {
        _DirectionGroup = Group;
    }

    public void SetBlockTimeUse(bool IsBlockTimeUse)
    {
        _IsBlockTimeUse = IsBlockTimeUse;
    }

    public bool GetBlockTimeUse()
    {
        return _IsBlockTimeUse;
    }

    public void SetEntireTime(float EntireTime)
    {
        _EntireTime = EntireTime;
    }

    public float GetEntireTime()
    {
        return _EntireTime;
    }
    #endregion

    #region Move.
    /// <summary>
    /// Rebuilds _Pos from the point list. Call it after changing points, frame rate, total time or
    /// mode, and before OnPlay.
    /// </summary>
    public void ReLoad()
    {
        if (_IsBlockTimeUse)
        {
            ReLoad_Block();
        }
        else
        {
            ReLoad_Entire();
        }
    }

    /// <summary>
    /// Re-times one segment (start, control, control, end) that begins at PrevTime. The first pass
    /// walks the curve in 1/60 steps and sums the step distances to approximate its length. The
    /// second pass walks it again and gives each step the same share of the segment's duration as
    /// its share of that length. Example: end times 0 and 2 at rate 1 give productTime 2 and
    /// productCount (int)(2/0.0166666)+1 = 121, so 122 samples; a step that covers 1% of the length
    /// gets 0.02 of time.
    /// </summary>
    void ReLoad_Block_OneBazier(float PrevTime, ArrayList MoveInfoList)
    {
        Transformer_Bazier4 bazierTransformer = new Transformer_Bazier4(((DirectionMoveInfo)MoveInfoList[0])._Pos);

        for (int indexMoveInfo = 1; indexMoveInfo < MoveInfoList.Count; indexMoveInfo++)
        {
            DirectionMoveInfo info = (DirectionMoveInfo)MoveInfoList[indexMoveInfo];
            if (info != null)
            {
                TransformerEvent_Scalar3 evt = null;
                if (info._IsController)
                {
                    // Control points get time 0; only the end point carries a time, measured from
                    // the segment start and scaled by _FrameRate.
                    evt = new TransformerEvent_Scalar3(0, info._Pos);
                }
                else
                {
                    evt = new TransformerEvent_Scalar3((info._Time - PrevTime) * _FrameRate, info._Pos);
                }

                bazierTransformer.AddEvent(evt);
            }
        }

        bazierTransformer.OnPlay();

        //#0. Prev.
        float productTime = (((DirectionMoveInfo)MoveInfoList[3])._Time - PrevTime) * _FrameRate;
        // One sample per 1/60 of the segment's scaled duration, plus one; index 3 is the end
        // point, which the grouping in ReLoad_Block always supplies.
        int productCount = (int)(productTime / 0.0166666f) + 1;
        float productDist = 0;
        Vector3 prevProduct = ((DirectionMoveInfo)MoveInfoList[0])._Pos;
        for (int indexFrame = 0; indexFrame < productCount + 1; indexFrame++)
        {
            bazierTransformer.Update(0.0166666f);
            Vector3 vCurPos = bazierTransformer.GetCurScalar3();
            productDist += Vector3.Distance(vCurPos, prevProduct);
            prevProduct = vCurPos;
        }
        bazierTransformer.OnStop();
        // The sampler is stopped and played again, and prevProduct is reset to the start point,
        // before the second pass takes the same number of steps.
        bazierTransformer.OnPlay();

        // #1. Scalar
        prevProduct = ((DirectionMoveInfo)MoveInfoList[0])._Pos;
        TransformerEvent_Scalar3 evtScalar = null;
        // Anchors the re-timed path at the segment's start point, at its scaled start time.
        evtScalar = new TransformerEvent_Scalar3(PrevTime * _FrameRate, prevProduct);
        _Pos.AddEvent(evtScalar);

        float restTime = 0;
        for (int indexFrame = 0; indexFrame < productCount + 1; indexFrame++)
        {
            bazierTransformer.Update(0.0166666f);
            Vector3 vCurPos = bazierTransformer.GetCurScalar3();

            float deltadist = Vector3.Distance(vCurPos, prevProduct);
            // Time for this step in proportion to the distance it covers, so equal distances take
            // equal time.
            float deltatime = (productTime * deltadist / productDist);

            // restTime is the total time of earlier steps in this segment, so keys land at the
            // segment start plus the accumulated time.
            evtScalar = new TransformerEvent_Scalar3(PrevTime * _FrameRate + deltatime + restTime, vCurPos);
            _Pos.AddEvent(evtScalar);
            restTime += deltatime;

            prevProduct = vCurPos;
        }
    }
    

    /// <summary>
    /// With one point, _Pos simply holds it at time 0. With four or more, the points are cut into
    /// segments at every third index, and each end point becomes the next start: 0-3, 3-6, 6-9.
    /// Example: seven points give two segments, while five points give one and point 4 is never
    /// used. With zero, two or three points, _Pos has no keys.
    /// </summary>
    void ReLoad_Block()
    {
        _Pos.OnResetEvent();
        _Pos.OnStop();


        if (_DirectionMoveInfoList.Count == 1)
        {
            TransformerEvent_Scalar3 evt = null;
            evt = new TransformerEvent_Scalar3(0, _DirectionMoveInfoList[0]._Pos);
            _Pos.AddEvent(evt);
        }
        else if (_DirectionMoveInfoList.Count >= 4)
        {
            ArrayList oneBezierList = new ArrayList();
            for (int indexMoveInfo = 0; indexMoveInfo < _DirectionMoveInfoList.Count; indexMoveInfo++)
            {
                DirectionMoveInfo info = _DirectionMoveInfoList[indexMoveInfo];
                if (info != null)
                {
                    // Indices 3, 6, 9 and so on close a segment; the point three places back is
                    // its start, and that point's _Time is the segment start time.
                    if (indexMoveInfo != 0 && (indexMoveInfo % 3 == 0))
                    {
                        oneBezierList.Add(info);

                        DirectionMoveInfo firstInfo = _DirectionMoveInfoList[indexMoveInfo - 3];
                        ReLoad_Block_OneBazier(firstInfo._Time, oneBezierList);

                        oneBezierList.Clear();
                        // The closing point is re-added as the first point of the next segment.
                        oneBezierList.Add(info);
                    }
                    else
                    {
                        oneBezierList.Add(info);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Treats the whole list as one chained Bezier and spreads _EntireTime over it, ignoring each
    /// point's _Time.
    /// </summary>
    void ReLoad_Entire()
    {
        
        _Pos.OnResetEvent();
        _Pos.OnStop();

        if (_DirectionMoveInfoList.Count == 1)
        {
            TransformerEvent_Scalar3 evt = null;
            evt = new TransformerEvent_Scalar3(0, _DirectionMoveInfoList[0]._Pos);
            _Pos.AddEvent(evt);
        }
        else if (_DirectionMoveInfoList.Count >= 4)
        {
            // Time per segment is the total scaled time divided by Count/3 in integer division.
            // Example: _EntireTime 2 at rate 1 with 7 points gives 7/3 = 2 segments of 1.0 each;
            // with 4 points it gives one segment of 2.0.
            float prevTime = (_EntireTime * _FrameRate) / (_DirectionMoveInfoList.Count / 3);

            Transformer_Bazier4 bazierTransformer = new Transformer_Bazier4(_DirectionMoveInfoList[0]._Pos);

            float prevAddTime = 0;
            for (int indexMoveInfo = 1; indexMoveInfo < _DirectionMoveInfoList.Count; indexMoveInfo++)
            {
                DirectionMoveInfo info = _DirectionMoveInfoList[indexMoveInfo];
                if (info != null)
                {
                    TransformerEvent_Scalar3 evt = null;
                    if (info._IsController)
                    {
                        evt = new TransformerEvent_Scalar3(0, info._Pos);
                    }
                    else
                    {
                        // End points get evenly growing times (prevTime, 2*prevTime, and so on),
                        // while controls stay at 0.
                        evt = new TransformerEvent_Scalar3(prevAddTime + prevTime, info._Pos);
                        prevAddTime += prevTime;
                    }

                    bazierTransformer.AddEvent(evt);
                }
            }

            bazierTransformer.OnPlay();

            //#0. Prev.
            int productCount = (int)((_EntireTime * _FrameRate) / 0.0166666f);
            // productCount is one sample per 1/60 of the whole scaled duration: 2 seconds at rate
            // 1 gives (int)120.0005 = 120, and the loop takes 121 samples.
            float productDist = 0;
            Vector3 prevProduct = _DirectionMoveInfoList[0]._Pos;
            for (int indexFrame = 0; indexFrame < productCount + 1; indexFrame++)
            {
                bazierTransformer.Update(0.0166666f);
                Vector3 vCurPos = bazierTransformer.GetCurScalar3();
                productDist += Vector3.Distance(vCurPos, prevProduct);
                prevProduct = vCurPos;
            }
            bazierTransformer.OnStop();
            bazierTransformer.OnPlay();

            // #1. Scalar
            prevProduct = _DirectionMoveInfoList[0]._Pos;
            TransformerEvent_Scalar3 evtScalar = null;
            // The re-timed path starts at the first point, at time 0.
            evtScalar = new TransformerEvent_Scalar3(0, prevProduct);
            _Pos.AddEvent(evtScalar);

            float restTime = 0;
            for (int indexFrame = 0; indexFrame < productCount + 1; indexFrame++)
            {
                bazierTransformer.Update(0.0166666f);
                Vector3 vCurPos = bazierTransformer.GetCurScalar3();

                float deltadist = Vector3.Distance(vCurPos, prevProduct);
                // This step's share of the whole scaled duration equals its distance divided by
                // the measured total.
                float deltatime = (_EntireTime * _FrameRate * deltadist / productDist);

                evtScalar = new TransformerEvent_Scalar3(deltatime + restTime, vCurPos);
                _Pos.AddEvent(evtScalar);

                restTime += deltatime;
                prevProduct = vCurPos;
            }
        }
    }

    /// <summary>
    /// Starts _Pos and sets the playing flag. OnPause leaves the flag set, while OnStop and OnDone
    /// clear it.
    /// </summary>
    public void OnPlay()
    {
        _Pos.OnPlay();
        _IsPlaying = true;
    }

    public void OnPause()
    {
        _Pos.OnPause();
    }

    public void OnStop()
    {
        _Pos.OnStop();
        _IsPlaying = false;
    }

    /// <summary>
    /// Captures the current position into _MoveValue and clears the playing flag without calling
    /// anything on _Pos.
    /// </summary>
    public void OnDone()
    {
        _MoveValue = _Pos.GetCurScalar3();
        _IsPlaying = false;
    }

    public bool IsPlaying()
    {
        return _IsPlaying;
    }
    #endregion

    #region Info.
     public Vector3 GetCameraMoveValue()
    {
        return _MoveValue;
    }

    /// <summary>
    ///  MoveInfo.
    /// </summary>
    public int GetDirectionMoveInfoCount()
    {
        return _DirectionMoveInfoList.Count;
    }

    /// <summary>
    /// Index must lie from 0 to Count or List.Insert throws; the path does not change until the
    /// next ReLoad.
    /// </summary>
    public DirectionMoveInfo InsertDirectionMoveInfo(int Index, Vector3 pos, float time, bool isController)
    {
        DirectionMoveInfo obj = new DirectionMoveInfo(pos, time, isController);
        _DirectionMoveInfoList.Insert(Index, obj);
        return obj;
    }


    /// <summary>
    /// RemoveAt throws for an out-of-range Index; otherwise this returns true.
    /// </summary>
    public bool RemoveDirectionMoveInfo(int Index)
    {
        _DirectionMoveInfoList.RemoveAt(Index);
        return true;
    }

    /// <summary>
    /// Returns null instead of throwing for an out-of-range Index.
    /// </summary>
    public DirectionMoveInfo GetDirectionMoveInfo_byIndex(int Index)
    {
        if (Index < 0 || Index >= _DirectionMoveInfoList.Count)
        {
            return null;
        }

        return _DirectionMoveInfoList[Index];
    }

    /// <summary>
    /// Linear search using ==; null entries are skipped, so a null Info returns -1, just like one
    /// that is not in the list.
    /// </summary>
    public int GetDirectionCamerMoveInfoIndex(DirectionMoveInfo Info)
    {
        int infoCount = _DirectionMoveInfoList.Count;
        for (int index = 0; index < infoCount; index++)
        {
            DirectionMoveInfo eachInfo = _DirectionMoveInfoList[index];
            if (eachInfo != null)
            {
                if (eachInfo == Info)
                {
                    return index;
                }
            }
        }

        return -1;
    }

    #endregion

    #region Load&Save File.
    /// <summary>
    /// Replaces the point list with the file's, reading in the order SaveFile writes: mode flag,
    /// total time, move type as an int, count, then each point. _FrameRate is untouched and _Pos is
    /// not rebuilt, so ReLoad is needed afterwards.
    /// </summary>
    public void LoadFile(BinaryReader br)
    {
        _DirectionMoveInfoList.Clear();
        _IsBlockTimeUse = br.ReadBoolean();
        _EntireTime = br.ReadSingle();
        _eCameraMoveType = (eCameraMoveType)br.ReadInt32();
        int moveInfoListCount = br.ReadInt32();
        for (int index = 0; index < moveInfoListCount; index++)
        {
            DirectionMoveInfo eachMoveInfo = new DirectionMoveInfo();
            eachMoveInfo.LoadFile(br);
            _DirectionMoveInfoList.Add(eachMoveInfo);
        }
    }

    /// <summary>
    /// The field order here must match LoadFile exactly.
    /// </summary>
    public void SaveFile(BinaryWriter bw)
    {
        bw.Write(_IsBlockTimeUse);
        bw.Write(_EntireTime);
        bw.Write((int)_eCameraMoveType);

        bw.Write(_DirectionMoveInfoList.Count);
        foreach(DirectionMoveInfo eachMoveInfo in _DirectionMoveInfoList)
        {
            eachMoveInfo.SaveFile(bw);
        }
    }
    #endregion
}
#endregion
