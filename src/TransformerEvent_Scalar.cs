/*
 * Event that carries one float alongside the base time; the two-argument constructor leaves the
 * attached object null.
 */
using UnityEngine;

public class TransformerEvent_Scalar : TransformerEvent
{
    public float _scalar;
    public TransformerEvent_Scalar(float time,float scalar)
    {
        _Time = time;
        _scalar = scalar;    
    }
    public TransformerEvent_Scalar(float time, float scalar,object ob)
    {
        _Time = time;
        _scalar = scalar;
        _object = ob;
    }
}
