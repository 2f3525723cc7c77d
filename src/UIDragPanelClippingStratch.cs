/*
 * Resizes its UIPanel's clip range each frame, in edit mode too, to follow the UI camera's
 * viewport by the chosen Style. Screen size is first turned into UI units when the UIRoot applies
 * a pixel size adjustment. Each style then derives a width and height, and the clip range is
 * rewritten only when its size differs. Nothing happens while its Animation plays or without a
 * camera; with runOnlyOnce the component removes itself after its first pass in play mode.
 */
using UnityEngine;

/// <summary>
/// UIPanel 의 ClippingRange에 스트레칭처리.
/// </summary>
[ExecuteInEditMode]
public class UIDragPanelClippingStratch : MonoBehaviour
{
    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both,
        BasedOnHeight,
        FillKeepingRatio,
        FitInternalKeepingRatio,
    }

    /// <summary>
    /// The camera used to draw the background widgets. If none is specified it will use the first camera on the list.
    /// </summary>

    public Camera uiCamera;
    public Style style = Style.None;
    public bool runOnlyOnce = false;
    public bool arrangeOnCenterX = false;

    /// <summary>
    /// Share of screen width and height used by Horizontal, Vertical and Both; BasedOnHeight
    /// multiplies both parts by the height.
    /// </summary>
    public Vector2 relativeSize = Vector2.one;
    /// <summary>
    /// Design size whose aspect ratio the two KeepingRatio styles keep.
    /// </summary>
    public Vector2 initialSize = Vector2.one;

    UIRoot mRoot;
    UIPanel mPanel;
    Animation mAnim;
    Rect mRect;
    /// <summary>
    /// The clip center x read in Awake, base for arrangeOnCenterX.
    /// </summary>
    float mClipX;

    void Awake()
    {
        mAnim = animation;
        mRect = new Rect();

        mPanel = GetComponent<UIPanel>();
        if (mPanel != null) {
            mClipX = mPanel.clipRange.x;
        }
    }

    void Start()
    {
        if (uiCamera == null) {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        Update();
    }

    /// <summary>
    /// Update the anchor points.
    /// </summary>

    void Update()
    {
        if (mAnim != null && mAnim.isPlaying)
            return;

        if (style != Style.None) {
            float adjustment = 1f;
            
            if (uiCamera != null) {
                mRect = uiCamera.pixelRect;
                if (mRoot != null)
                    adjustment = mRoot.pixelSizeAdjustment;
            } else {
                return;
            }

            float w = mRect.width;
            float h = mRect.height;

            // Not all backgrounds are made to be pixel-perfect.
            // Such backgrounds should have their adjustments done by changing the size of their root transform directly.
            if (adjustment != 1f && h > 1f) {
                // With activeHeight 720 on a 1440 pixel high screen, both sizes are halved.
                float scale = mRoot.activeHeight / h;
                w *= scale;
                h *= scale;
            }

            Vector3 size = new Vector3(mPanel.clipRange.z, mPanel.clipRange.w, 0);

            if (style == Style.BasedOnHeight) {
                size.x = relativeSize.x * h;
                size.y = relativeSize.y * h;
            } else if (style == Style.FillKeepingRatio) {
                // Covers the screen: initial 640 x 960 (ratio 0.667) on 800 x 1000 (ratio 0.8)
                // scales by 800 / 640 = 1.25 to 800 x 1200, overflowing the height.
                float screenRatio = w / h;
                Debug.Log(screenRatio);
                float initRatio = initialSize.x / initialSize.y;
                if (initRatio < screenRatio) {
                    float scale = w / initialSize.x;
                    size.x = w;
                    size.y = initialSize.y * scale;
                } else {
                    float scale = h / initialSize.y;
                    size.x = initialSize.x * scale;
                    size.y = h;
                }
            } else if (style == Style.FitInternalKeepingRatio) {
                // Fits inside the screen: the same sizes scale by 1000 / 960 to about 667 x 1000.
                float screenRatio = w / h;
                float initRatio = initialSize.x / initialSize.y;
                if (initRatio > screenRatio) {
                    float scale = w / initialSize.x;
                    size.x = w;
                    size.y = initialSize.y * scale;
                } else {
                    float scale = h / initialSize.y;
                    size.x = initialSize.x * scale;
                    size.y = h;
                }
            } else {
                if (style == Style.Both || style == Style.Horizontal)
                    size.x = relativeSize.x * w;
                if (style == Style.Both || style == Style.Vertical)
                    size.y = relativeSize.y * h;
            }

            if (mPanel.clipRange.z != size.x || mPanel.clipRange.w != size.y) {
                if (arrangeOnCenterX) {
                    // Centers x at mClipX plus half the screen width; clip y is kept.
                    mPanel.clipRange = new Vector4(mClipX + w / 2f, mPanel.clipRange.y, size.x, size.y);
                } else {
                    mPanel.clipRange = new Vector4(mPanel.clipRange.x, mPanel.clipRange.y, size.x, size.y);
                }
            }

            if (runOnlyOnce && Application.isPlaying)
                Destroy(this);
        }
    }
}
