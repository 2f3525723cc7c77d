/*
 * Relays a checkbox's OnActivate message by method name to target, passing this object's
 * UICheckbox instead of the flag. Nothing is sent when target is null, and a target without the
 * method raises no error.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Checkbox Message")]
public class UICheckBoxMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnActivate (bool isActive) 
    {
        if (target != null) target.SendMessage(functionName, GetComponent<UICheckbox>(), SendMessageOptions.DontRequireReceiver);
    }
}
