/*
 * Base event holding a time and an arbitrary attached object.
 */
using UnityEngine;


public class TransformerEvent
{
    public float _Time;
    public object _object;
}
