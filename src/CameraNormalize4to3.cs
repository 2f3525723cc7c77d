/*
 * On 4:3 screens, moves the camera's viewport to start 12% up the screen. The change is made once,
 * from Awake, or from OnEnable if Awake has not run yet.
 */
using UnityEngine;

public class CameraNormalize4to3 : MonoBehaviour
{
    private bool mStart = false;

    private void Awake()
    {
        this.ChangeNormalizeY();
    }


    private void OnEnable()
    {
        if (!this.mStart)
        {
            this.ChangeNormalizeY();
        }
    }


    private void ChangeNormalizeY()
    {
        if ((ScreenDevice.RatioType == ScreenDevice.RatioTypes.r4x3) && (this.camera != null))
        {
            this.camera.rect = new Rect(0.0f, 0.12f, 1.0f, 1.0f);
        }

        this.mStart = true;
    }
}
