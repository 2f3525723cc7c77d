/*
 * Moves a marker object up and down inside a UIPanel's clip range to show a 0–1 ratio. Init and
 * SetSlider jump there at once, while ChangeSliderAmount and ChangeSliderRatio move it with an
 * iTween. Awake reads the clip range once to size the child MeshRenderer and to place the child
 * UISprite, and stores the z depth that every later move reuses. Current and Max keep an absolute
 * amount beside sliderValue, and every change raises EventChangeMeshSlider with the new ratio.
 */
using UnityEngine;


public class MeshSlider : MonoBehaviour
{
    public GameObject movingObject;
    public UIPanel clippingPanel;
    public float revision = 0;

    public float sliderValue = 1f;
    public float tweenTime = 0.5f;

    public delegate void ChangeMeshSlider(float value);
    public event ChangeMeshSlider EventChangeMeshSlider;
	
	/// <summary>
	/// Keeps -1 when Awake returns early because clippingPanel or movingObject is unassigned.
	/// </summary>
	private float depth = -1f;
	
	private GameObject modestyPlane;
	private GameObject lineSprite;
	
	public float Max;
	public float Current;
	
	
	void Awake()
	{		
		if (clippingPanel == null || movingObject == null)
		    return;	

        modestyPlane = movingObject.GetComponentInChildren<MeshRenderer>().gameObject;
		lineSprite = movingObject.GetComponentInChildren<UISprite>().gameObject;
		depth = movingObject.transform.localPosition.z;

        // Starts at the full position: with a ratio of 1, SetSlider's formula maxValue - maxValue
        // * 1 + revision also gives a y of revision.
        movingObject.transform.localPosition = new Vector3(clippingPanel.clipRange.x, revision, depth);
        // The plane is scaled to a tenth of the clip width and height, with a y scale of zero; for
        // example, a clip width of 200 gives an x scale of 20.
        modestyPlane.transform.localScale = new Vector3(clippingPanel.clipRange.z * 0.1f, 0, clippingPanel.clipRange.w * 0.1f);

        // Sits just past half the clip height below the marker and one unit nearer on z; for
        // example, a clip height of 100 puts it at y -51.
        lineSprite.transform.localPosition = new Vector3(0f, -1f * clippingPanel.clipRange.w * 0.51f, depth - 1f);
	}
	
	void OnDestroy()
	{
	}

    public void Init(float Current, float Max)
    {
        this.Max = Max;
        this.Current = Current;

        // No clamp is applied here, so a Current above Max gives a ratio above 1.
        float value = Current / Max;
        SetSlider(value);
    }
	
	public void SetSlider(float value)
	{
        sliderValue = value;

        float maxValue = clippingPanel.clipRange.y;
        // Sets y = clipRange.y * (1 - value) + revision; for example, with clipRange.y 100 and
        // value 0.25, y is 75 + revision, so 1 is at revision and 0 is at clipRange.y.
        movingObject.transform.localPosition = new Vector3(clippingPanel.clipRange.x, maxValue - maxValue * sliderValue + revision, depth);


        if (EventChangeMeshSlider != null)
            EventChangeMeshSlider(sliderValue);
	}
	
	public void ChangeSliderAmount(float value)
	{
        // clamp the amount so Current stays between 0 and Max
        if (Current + value > Max)
            value = Max - Current;
        else if (Current + value < 0)
            value = -1f * Current;

        // Trace: with Current 30, Max 100 and value +90, the delta is clamped to 70, Current
        // becomes 100 and the ratio added is 0.7.
        Current += value;
		float ratio = value / Max;
		
		// Passes false because Current is already updated here and must not be recomputed from the
		// clamped sliderValue.
		ChangeSliderRatio(ratio, false);
	}
	
	public void ChangeSliderRatio(float value)
	{
		ChangeSliderRatio(value, true);
	}
	
    private void ChangeSliderRatio(float value, bool sumSwitch)
    {
        sliderValue = sliderValue + value;

        // clamp the slider value between 0 and 1
        if (sliderValue > 1.0f)
            sliderValue = 1.0f;
        else if (sliderValue < 0)
            sliderValue = 0;

        if (sumSwitch)
            Current = Max * sliderValue;

        float maxValue = clippingPanel.clipRange.y;
        // Uses the same position formula as SetSlider, but eases there over tweenTime in local
        // space.
        iTween.MoveTo(movingObject, iTween.Hash("position", new Vector3(clippingPanel.clipRange.x, maxValue - maxValue * sliderValue + revision, depth), "time", tweenTime, "islocal", true));

        if (EventChangeMeshSlider != null)
            EventChangeMeshSlider(sliderValue);
    }
}
