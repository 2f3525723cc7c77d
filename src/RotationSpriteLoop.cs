/*
 * Spins the object about its local z axis by speed degrees each frame. It fades to the alpha of
 * whichever band of session angles the current z rotation falls in, and starts an iTween fade only
 * when that band's alpha differs from the last one applied. Band i runs from session[i] to
 * session[i+1], so session needs one more entry than alpha.
 */
using UnityEngine;

public class RotationSpriteLoop : MonoBehaviour {

	public float speed = 0.5f;
	public float tweenTime = 0.5f;
	
	public float[] session;
	public float[] alpha;
	
	
	private int count;
	private float currentAlpha;
	
	void Awake()
	{
		// -1 matches no band alpha, so the first band reached always starts a fade.
		currentAlpha = -1f;
	}
	
	// Use this for initialization
	void Start ()
	{
		if (session.Length <= 0)
		{
			// These are the default bands: 0–120° gives 0.5, 120–240° gives 0.75 and 240–360°
			// gives 1.
			session = new float[]{ 0, 120, 240, 360};
			alpha = new float[]{ 0.5f, 0.75f, 1.0f};
		}
		
		count = alpha.Length;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate(Vector3.forward, speed);
		
		for(int i=0; i<count; i++)
		{
			if (session[i] <= transform.rotation.eulerAngles.z)
			{
				if (transform.rotation.eulerAngles.z < session[i+1])
				{
					if (currentAlpha != alpha[i])
					{
						iTween.FadeTo(gameObject, alpha[i], tweenTime);
						currentAlpha = alpha[i];
					}
				}
			}
		}
	}
}
