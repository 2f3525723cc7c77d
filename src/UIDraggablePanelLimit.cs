/*
 * Springs this object back when its local position passes an enabled edge: left and top trigger
 * when x or y goes above their check value, right and bottom when it goes below. The spring target
 * is the check value plus offset on that axis and 0 on the others. Checks run in order every
 * frame, so a later one replaces an earlier spring.
 */
using UnityEngine;

public class UIDraggablePanelLimit : MonoBehaviour
{
    public bool leftLimit = false;
    public float leftCheckValue = 0;
    public float leftOffset = 0;

    public bool rightLimit = false;
    public float rightCheckValue = 0;
    public float rightOffset = 0;

    public bool topLimit = false;
    public float topCheckValue = 0;
    public float topOffset = 0;

    public bool bottomLimit = false;
    public float bottomCheckValue = 0;
    public float bottomOffset = 0;

    public float strength = 10;

    private void Update()
    {
        if (leftLimit) {
            if (transform.localPosition.x > leftCheckValue) {
                SpringPanel.Begin(gameObject, Vector3.right * (leftCheckValue + leftOffset), strength);
            }
        }

        if (rightLimit) {
            if (transform.localPosition.x < rightCheckValue) {
                SpringPanel.Begin(gameObject, Vector3.right * (rightCheckValue + rightOffset), strength);
            }
        }

        if (topLimit) {
            if (transform.localPosition.y > topCheckValue) {
                SpringPanel.Begin(gameObject, Vector3.up * (topCheckValue + topOffset), strength);
            }
        }

        if (bottomLimit) {
            if (transform.localPosition.y < bottomCheckValue) {
                SpringPanel.Begin(gameObject, Vector3.up * (bottomCheckValue + bottomOffset), strength);
            }
        }
    }
}
