/*
 * Plays an armor-break camera clip and lets the player orbit and zoom the camera on top of it.
 * PlayMe and PlayOther are the only places that set the lighting field; they also reset the
 * accumulated angles and zoom around a new target and start a clamped clip. Each LateUpdate runs
 * after the Animation component has posed the camera for that frame, so input from mouse or touch
 * becomes accumulated angles and zoom that are laid over the animated pose. The light is then
 * turned to match the camera.
 */
using UnityEngine;

public class CameraBattleArmorBreakFull : MonoBehaviour
{
    /// <summary>
    /// AxisYFreeCamera adds vertical input to the camera's own pitch; AxisY3rdCamera orbits
    /// vertically around targetPosition and clamps to the ground. The field defaults to the
    /// third-person mode and nothing here changes it.
    /// </summary>
    private enum CameraMoveType
    {
        AxisYFreeCamera = 0,
        AxisY3rdCamera,
    }

    /// <summary>
    /// Degrees per unit of input per second, before sensitivity is applied.
    /// </summary>
    private const float fAngleSpeedX = 20.0f;
    private const float fAngleSpeedY = 20.0f;
    private const float fAngleFreeSpeedY = 10.0f;

    private const float mouseSensitivityAngle = 0.2f;
    private const float touchSensitivityAngle = 1.5f;

    /// <summary>
    /// zoomInOut is clamped to the range -0.6 to 0.6.
    /// </summary>
    private const float limitZoomInOut = 0.6f;
    private const float mouseSensitivityZoom = 1.0f;
    private const float touchSensitivityZoom = 0.002f;

    private bool useTouch = false;

    private CameraMoveType cameraType = CameraMoveType.AxisY3rdCamera;
    Vector3 eulerAngles = new Vector3();
    Vector3 zoomValue = new Vector3();
    /// <summary>
    /// Scratch vector shared by UpdateMergeCameraAnimation and GroundPlaneCheck.
    /// </summary>
    Vector3 localPosition = new Vector3();
    /// <summary>
    /// Only its y is read, by GroundPlaneCheck.
    /// </summary>
    Vector3 groundPoint = Vector3.zero;
    Vector3 targetPosition = new Vector3(1.1f, 0f, 0.5f);

    /// <summary>
    /// Totals since the last ResetData. They are applied again in full each frame on top of the
    /// animated pose, not added frame to frame.
    /// </summary>
    private float fAngleX;
    private float fAngleY;
    private float zoomInOut;

    private float deltaAngleX;
    private float deltaAngleY;
    private float deltaZoomInOut;

    private Animation aniCamera;
    private InputGameTouch compGameTouch;
    private Lighting lighting;

    void Awake()
    {
        aniCamera = this.GetComponent<Animation>();
        compGameTouch = this.GetComponent<InputGameTouch>();
    }

	void Start ()
    {
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            useTouch = true;
        }
	}
	
	void Update ()
    {
     
	}

    void LateUpdate()
    {
        UpdateMergeCameraAnimation();
    }

    void UpdateMergeCameraAnimation()
    {
        // Read after the animation has posed the camera this frame.
        Vector3 currEulerAngle = this.transform.localRotation.eulerAngles;
        InputDetect(currEulerAngle);

        if(cameraType == CameraMoveType.AxisYFreeCamera)
        {
            // Free mode adds the accumulated pitch to the animated pitch and drops roll.
            eulerAngles.x = currEulerAngle.x + fAngleY;
            eulerAngles.y = currEulerAngle.y;
            eulerAngles.z = currEulerAngle.z;

            this.transform.localRotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, 0f);
        }

        if(useTouch)
        {
            deltaZoomInOut = deltaZoomInOut * touchSensitivityZoom;
        }
        else
        {
            deltaZoomInOut = deltaZoomInOut * mouseSensitivityZoom;
        }

        // Skips the zoom step when zoomInOut already sits at the limit in the direction of the
        // delta. For example, at 0.5 with delta +0.3, zoomInOut clamps to 0.6, and a later
        // positive delta then fails this check and adds nothing.
        if(!LimitZoomInOut(zoomInOut, deltaZoomInOut))
        {
            if(deltaZoomInOut != 0f)
            {
                zoomInOut += deltaZoomInOut;
            }

            if(zoomInOut < -limitZoomInOut)
            {
                zoomInOut = -limitZoomInOut;
            }
            else if(zoomInOut > limitZoomInOut)
            {
                zoomInOut = limitZoomInOut;
            }

            // The offset grows along the camera's forward axis as it is when the zoom changes, so
            // zoomValue is a world-direction sum.
            Vector3 camForward = this.transform.forward;
            zoomValue.x += (camForward.x * deltaZoomInOut);
            zoomValue.y += (camForward.y * deltaZoomInOut);
            zoomValue.z += (camForward.z * deltaZoomInOut);
        }

        localPosition.x = this.transform.localPosition.x + zoomValue.x;
        localPosition.y = this.transform.localPosition.y + zoomValue.y;
        localPosition.z = this.transform.localPosition.z + zoomValue.z;
        this.transform.localPosition = localPosition;

        // Yaw orbit about the world up axis through the target.
        this.transform.RotateAround(targetPosition, Vector3.up, fAngleX);

        // 시점변경(1인칭, 3인칭) 구현 부분
        if (cameraType == CameraMoveType.AxisY3rdCamera)
        {
            // Pitch orbit about the camera's current right axis, applied after the yaw.
            this.transform.RotateAround(targetPosition, this.transform.right, fAngleY);
        }

        // detect ground to camera

        if(cameraType == CameraMoveType.AxisY3rdCamera)
        {
            // Keeps the camera at least 0.15 above the ground height.
            GroundPlaneCheck();
        }
              
        lighting.lightObject.transform.localRotation = this.transform.localRotation;
    }

    void ResetData(Vector3 targetPosition)
    {
        this.targetPosition.Set(targetPosition.x, targetPosition.y, targetPosition.z);

        eulerAngles.Set(0f, 0f, 0f);
        zoomValue.Set(0f, 0f, 0f);
        groundPoint = new Vector3(targetPosition.x, 0f, targetPosition.z);

        fAngleX = 0.0f;
        fAngleY = 0.0f;
        zoomInOut = 0.0f;
    }

    /// <summary>
    /// Turns a drag into angle deltas scaled by frame time. Only the larger axis is kept each
    /// frame, so with deltas of 0.3 and 0.1 the vertical one is zeroed. Vertical change is tested
    /// against the projected pitch before it is accumulated.
    /// </summary>
    void InputDetect(Vector3 currEulerAngle)
    {
        if (useTouch)
        {
            if(compGameTouch.IsTouchMove())
            {
                deltaAngleX = compGameTouch.deltaMoveX * fAngleSpeedX * touchSensitivityAngle;

                if (cameraType == CameraMoveType.AxisY3rdCamera)
                {
                    deltaAngleY = -(compGameTouch.deltaMoveY * fAngleSpeedY * touchSensitivityAngle);
                }
                else
                {
                    deltaAngleY = (compGameTouch.deltaMoveY * fAngleFreeSpeedY * touchSensitivityAngle);
                }

                deltaAngleX = deltaAngleX * Time.deltaTime;
                deltaAngleY = deltaAngleY * Time.deltaTime;

                if( Mathf.Abs(deltaAngleX) > Mathf.Abs(deltaAngleY) )
                {
                    deltaAngleY = 0f;
                }
                else
                {
                    deltaAngleX = 0f;
                }

                fAngleX += deltaAngleX;

                if (!LimitAxisXAngle(currEulerAngle.x + fAngleY + deltaAngleY, deltaAngleY))
                {
                    fAngleY += deltaAngleY;
                }
            }

            // Cleared every frame so that zoom applies only while a pinch is reported.
            deltaZoomInOut = 0f;

            if(compGameTouch.IsZoomInOut())
            {
                deltaZoomInOut = compGameTouch.deltaZoomInOut;
            }
        }
        else
        {
            if (Input.GetMouseButton(0) == true)
            {
                float deltaX = Input.GetAxis("Mouse X") * fAngleSpeedX * mouseSensitivityAngle;
                float deltaY;
                if (cameraType == CameraMoveType.AxisY3rdCamera)
                {
                    deltaY = -(Input.GetAxis("Mouse Y") * fAngleSpeedY * mouseSensitivityAngle);
                }
                else
                {
                    deltaY = (Input.GetAxis("Mouse Y") * fAngleFreeSpeedY * mouseSensitivityAngle);
                }
                
                deltaX = deltaX * Time.deltaTime;
                deltaY = deltaY * Time.deltaTime;

                if (Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
                {
                    deltaY = 0f;
                }
                else
                {
                    deltaX = 0f;
                } 
                
                fAngleX += deltaX;

                if (!LimitAxisXAngle(currEulerAngle.x + fAngleY + deltaY, deltaY))
                {
                    fAngleY += deltaY;
                }
            }

            // The wheel is read every frame, whether or not the button is held.
            deltaZoomInOut = Input.GetAxis("Mouse ScrollWheel");
        }
    }

    /// <summary>
    /// Lifts the camera to ground plus 0.15 when it is at or below that height, and returns whether
    /// it did.
    /// </summary>
    bool GroundPlaneCheck()
    {
        localPosition.x = this.transform.localPosition.x;
        localPosition.y = this.transform.localPosition.y;
        localPosition.z = this.transform.localPosition.z;

        float getSurface = 0.15f;

        if (localPosition.y <= (groundPoint.y + getSurface))
        {
            localPosition.y = (groundPoint.y + getSurface);
            this.transform.localPosition = localPosition;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when the vertical move must be blocked. Free mode blocks at 50 or above, or at
    /// -10 or below. Third-person mode checks only the side the delta moves toward: a move down is
    /// blocked at -60 or below, and a move up is blocked between 60 and 300, the span a wrapped
    /// Euler pitch passes through. For example, 59 plus 2 gives 61, which is blocked, while 350
    /// plus 1 gives 351, which is not.
    /// </summary>
    bool LimitAxisXAngle(float angle, float delta)
    {
        if(cameraType == CameraMoveType.AxisYFreeCamera)
        {
            if (angle >= 50f || angle <= -10f)
            {
                return true;
            }

        }
        else
        {
            if (delta < 0f)
            {
                if (angle <= -60f)
                {
                    return true;
                }
            }
            else if (delta > 0f)
            {
                if (angle >= 60f && angle <= 300f)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Blocks only when the value is already at or beyond the limit in the delta's direction; a
    /// zero delta is never blocked.
    /// </summary>
    bool LimitZoomInOut(float value, float delta)
    {
        if(delta < 0f)
        {
            if(value <= -limitZoomInOut)
            {
                return true;
            }
        }
        else if(delta > 0f)
        {
            if(value >= limitZoomInOut)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns without doing anything when there is no Animation component. ClampForever holds the
    /// last frame, so the orbit and zoom go on applying to the final pose.
    /// </summary>
    public void PlayMe(Lighting lighting, Vector3 targetPosition)
    {
        if (aniCamera == null)
            return;

        this.lighting = lighting;

        ResetData(targetPosition);
        aniCamera.wrapMode = WrapMode.ClampForever;
        aniCamera.Play("CAMERA_ARMOR_BREAK_FULL_PC01");
    }

    /// <summary>
    /// Same as PlayMe but starts the other clip.
    /// </summary>
    public void PlayOther(Lighting lighting, Vector3 targetPosition)
    {
        if (aniCamera == null)
            return;

        this.lighting = lighting;

        ResetData(targetPosition);
        aniCamera.wrapMode = WrapMode.ClampForever;
        aniCamera.Play("CAMERA_ARMOR_BREAK_FULL_PC02");
    }
}
