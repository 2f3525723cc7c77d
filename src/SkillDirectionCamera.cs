/*
 * Makes this object's camera the main camera and, each frame after all Update calls, adds a
 * shaking transform's local offset to a camera transform's local position.
 */
using UnityEngine;

public class SkillDirectionCamera : MonoBehaviour
{
	public bool changeDirectionLight = false;
	[HideInInspector] public Transform cameraTransform;
	[HideInInspector] public Transform shakingTransform;
	public Vector3 rotateAngle = Vector3.zero;
	public Vector3 rotateAngle2 = Vector3.zero;
	
	private Vector3 mixPosition = new Vector3(0.0f, 0.0f, 0.0f);

	// Use this for initialization
	void Start()
	{
		if(camera != null)
		{
			// The tag lets Camera.main find this camera.
			camera.tag = "MainCamera";
		}
	}
	
	// Update is called once per frame
	void Update()
	{	
		
	}
	
	void LateUpdate()
	{
		// 스킬연출 카메라 Shaking은 기존 BattleCamera 위치에 더해줌.
		if(cameraTransform != null && shakingTransform != null)
		{
			// Both transforms are hidden in the inspector, so this does nothing until code assigns
			// them.
			mixPosition.x = cameraTransform.localPosition.x + shakingTransform.localPosition.x;
			mixPosition.y = cameraTransform.localPosition.y + shakingTransform.localPosition.y;
			mixPosition.z = cameraTransform.localPosition.z + shakingTransform.localPosition.z;
			cameraTransform.localPosition = mixPosition;			
		}
	}	
}
