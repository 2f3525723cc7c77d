/*
 * Base callback with empty virtual hooks; subclasses override the ones they need.
 */
using UnityEngine;

public class Transformer_Callback
{

    public virtual void OnOneEventDone(int index, TransformerEvent eventValue)
    {
            
    }

    public virtual void OnCompleteEventDone(TransformerEvent eventValue)
    {

    }
}
