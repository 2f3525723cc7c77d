/*
 * Owns one camera GameObject, a child of this object, and moves or swaps it. Create builds a
 * camera from a prefab or from scratch. Change destroys the current camera and then loads a new
 * prefab in a coroutine, which reports the outcome to CameraWorkManager. backPosition holds the
 * camera's first local position, and Move places the camera relative to it.
 */
using System.Collections;

using UnityEngine;

public sealed class CameraWork : MonoBehaviour
{
    private CameraWorkManager manager = null;
    private GameObject       cameraObject = null;
    /// <summary>
    /// Local position taken right after the camera is parented, before any Move offset is applied.
    /// </summary>
    private Vector3          backPosition = Vector3.zero;

    /// <summary>
    /// Returns null when no camera object exists.
    /// </summary>
    public Camera Camera {
        get {
            if ( this.cameraObject != null ) {
                return this.cameraObject.camera;
            }

            return null;
        }
    }

    public bool Verify() {
        return this.cameraObject != null;
    }

    public void Show( bool show ) {
        this.cameraObject.SetActive( show );
    }

    public bool Create() {
        return this.CreateCamera();
    }

    /// <summary>
    /// Falls back to a bare camera when the prefab does not load, but neither path replaces an
    /// existing camera.
    /// </summary>
    public bool Create(string prefabPath) {
        if ( this.LoadCamera(prefabPath) ) {
            return true;
        }

        return this.CreateCamera();
    }

    /// <summary>
    /// The camera is placed by the name of the character's parent object. Example: a name
    /// containing "1" gives x = back.x - 2.25, and otherwise a name containing "2" gives back.x +
    /// 2.25; y is always back.y - 1. Characters that are not BaseCharacter leave the camera
    /// unchanged.
    /// </summary>
    public void Move(LogicCharacter character) {
        if ( character as BaseCharacter != null ) {
            float xDist = 2.25f;
            float yDist = 1.0f;

            if (((BaseCharacter)character).transform.parent.transform.gameObject.name.Contains("1"))
            {
                this.cameraObject.transform.localPosition = Vector.X(this.backPosition, this.backPosition.x - xDist);
            }
            else if (((BaseCharacter)character).transform.parent.transform.gameObject.name.Contains("2"))
            {
                this.cameraObject.transform.localPosition = Vector.X(this.backPosition, this.backPosition.x + xDist);
            }
            else
            {
                this.cameraObject.transform.localPosition = this.backPosition;
            }

            this.cameraObject.transform.localPosition = Vector.Y(this.cameraObject.transform.localPosition, this.backPosition.y-yDist);
        }
    }

    /// <summary>
    /// The field is cleared at once, so ChangeCamera can load the replacement and the manager hears
    /// the result through CameraChangeComplete.
    /// </summary>
    public void Change(CameraWorkManager manager, string prefabPapth) {
        if ( this.cameraObject != null ) {
            Destroy( this.cameraObject );
            this.cameraObject = null;
        }

        this.manager = manager;
        this.StartCoroutine( this.ChangeCamera(prefabPapth) );
    }

    public void Enable( bool enable ) {
        if ( this.cameraObject != null ) {
            this.cameraObject.SetActive( enable );
        }
    }

    #region Other Functions
    public int CullingMask {
        set { this.cameraObject.camera.cullingMask = value; }
    }

    public void SetDepth( float depth ) {
        if ( this.cameraObject != null ) {
            this.cameraObject.camera.depth = depth;
        }
    }

    /// <summary>
    /// Only null or "MainCamera" pass FindTag; any other tag is ignored.
    /// </summary>
    public void SetTag( string tag ) {
        if ( this.cameraObject != null ) {
            if ( this.FindTag(tag) ) {
                this.cameraObject.camera.tag = tag;
            }
        }
    }
    #endregion

    #region Private Functions
    private bool FindTag( string tag ) {
        if ( tag == null ) { return true; }
        if ( tag.Equals("MainCamera") ) { return true; }

        return false;
    }

    /// <summary>
    /// Returns false without changes if a camera already exists; otherwise adds a Camera and
    /// GUILayer and applies the 4:3 screen adjustment.
    /// </summary>
    private bool CreateCamera() {
        if ( this.cameraObject == null ) {
            this.cameraObject = AssetObject.NewGameObject( "MainCamera" );
            this.cameraObject.transform.parent = this.gameObject.transform;
            this.backPosition = this.cameraObject.transform.localPosition;

            this.cameraObject.AddComponent<Camera>();
            this.cameraObject.AddComponent<GUILayer>();

            GlobalUtility.ScreenRateFor4to3(cameraObject.GetComponent<Camera>());

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false if a camera already exists or if the asset is not a GameObject.
    /// </summary>
    private bool LoadCamera( string prefabPath ) {
        if ( this.cameraObject == null ) {
            GameObject prefab = ScriptSingleton<AssetFiles>.Instant.LoadAsset(prefabPath) as GameObject;
            if ( prefab != null ) {
                this.cameraObject              = AssetObject.CreateGameObject( prefab );
                this.cameraObject.name         = prefab.name;
                this.cameraObject.transform.parent = this.gameObject.transform;
                this.backPosition = this.cameraObject.transform.localPosition;

                GlobalUtility.ScreenRateFor4to3(cameraObject.GetComponent<Camera>());

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Yields each frame while a camera object still exists, then loads the prefab.
    /// </summary>
    private IEnumerator ChangeCamera( string prefabPath ) {
        while ( this.cameraObject != null ) {
            yield return null;
        }

        bool succeed = this.LoadCamera( prefabPath );

        if ( this.manager != null ) {
            this.manager.CameraChangeComplete( succeed );
        }
    }
    #endregion
}
