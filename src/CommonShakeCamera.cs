/*
 * Shakes another object up and down using an Animation clip on this object. PlayAnimation saves
 * the target's resting local position and plays the clip. While the clip plays, LateUpdate places
 * the target at that position, shifted by this object's animated local y. When the clip stops,
 * LateUpdate restores the saved position, clears the target and deactivates this object. Update
 * pauses the Animation while timeScale is zero.
 */
using UnityEngine;

/// <summary>
/// 화면 진동 카메라
/// </summary>
public class CommonShakeCamera : MonoBehaviour {
	//	변수 선언 -------------------------------------------------------------------------------------
	Animation	aniCamera;					// 애니메이션 컴포넌트
	GameObject  refCameraObj = null;        // 연출용 카메라 오브젝트
	Vector3		cameraPosition = new Vector3 ();

	/// <summary>
	/// Holds the target's resting position. It is captured only when no shake is running, so a
	/// restart mid-shake keeps the first baseline.
	/// </summary>
	Vector3 storePosition = new Vector3();

	/// <summary>
	/// 초기화
	/// </summary>
	void Awake () {
		aniCamera = GetComponent<Animation>();

		Camera cam = gameObject.GetComponent<Camera> ();
		if (cam != null) {
			cam.enabled = false;
		}		
	}

	void Start(){
		aniCamera.Play ("CAMERA_SHAKE_Y_01");
	}


	/// <summary>
	/// 비활성화되었을 때
	/// </summary>
	void OnDisable () {
		refCameraObj = null;
	}

	/// <summary>
	/// 업데이트
	/// </summary>
	void Update () {
		if( Time.timeScale == 0f ) {
			if( aniCamera.isPlaying && aniCamera.enabled ) {
				aniCamera.enabled = false;
			}
		}
		else {
			if( aniCamera.isPlaying && !aniCamera.enabled ) {
				aniCamera.enabled = true;
			}
		}
	}

	void LateUpdate(){
		if(false == aniCamera.isPlaying){
			if (null != refCameraObj) {
				Vector3 newCamPos = new Vector3(storePosition.x, storePosition.y, storePosition.z);
				refCameraObj.transform.localPosition = newCamPos;
				refCameraObj = null;
			}
			gameObject.SetActive(false);
		}
		else{
			Vector3 objParentPos = gameObject.transform.localPosition;
			cameraPosition.x = storePosition.x;
			// Only y is offset. For example, a saved y of 2 and an animated local y of 0.3 put the
			// target at y 2.3, with x and z unchanged.
			cameraPosition.y = storePosition.y + objParentPos.y;
			cameraPosition.z = storePosition.z;
			
			refCameraObj.transform.localPosition = cameraPosition;
		}
	}

	public void PlayAnimation(GameObject refCameraObj){
		this.refCameraObj = refCameraObj;
		if(false == aniCamera.isPlaying){
			storePosition.x = refCameraObj.transform.localPosition.x;
			storePosition.y = refCameraObj.transform.localPosition.y;
			storePosition.z = refCameraObj.transform.localPosition.z;
		}
		aniCamera.Play("CAMERA_SHAKE_Y_01");
	}
}
