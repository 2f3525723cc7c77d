/*
 * Event that carries a Vector3 alongside the base time; without the object argument, the attached
 * object stays null.
 */
using UnityEngine;

public class TransformerEvent_Scalar3:TransformerEvent
{
    public Vector3 _scalar3;
    public TransformerEvent_Scalar3(float time, Vector3 scalar3)
    {   
        _Time = time;
        _scalar3 = scalar3;
    }
    public TransformerEvent_Scalar3(float time, Vector3 scalar3, object ob)
    {
        _Time = time;
        _scalar3 = scalar3;
        _object = ob;
    }

}
