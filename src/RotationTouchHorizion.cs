/*
 * On each NGUI drag, rotates rotateObject about its local up axis by 0.8 degrees per unit of
 * horizontal drag, turning against the drag direction.
 */
using UnityEngine;

public class RotationTouchHorizion : MonoBehaviour
{
    public GameObject rotateObject = null;

    private void OnDrag(Vector2 delta)
    {
        if (rotateObject != null)
        {
            rotateObject.transform.Rotate(Vector3.up, delta.x * -0.8f);
        }
    }
}
