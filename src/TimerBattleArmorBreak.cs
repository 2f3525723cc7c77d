using UnityEngine;

public class TimerBattleArmorBreak : MonoBehaviour
{
	
	private Animation aniTimeScale;
	public float timeScaleArmorBreak = 1.0f;

	// Use this for initialization
	void Awake()
	{
		aniTimeScale = gameObject.GetComponent<Animation>();
	}
	
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		// Time.timeScale is set only while the clip plays and is not restored here when it ends.
		if(aniTimeScale.isPlaying)
		{
			Time.timeScale = timeScaleArmorBreak;
		}
	}
	
	public void PlayTimeScale()
	{
		if(aniTimeScale == null)
			return;
		
		aniTimeScale.Play("BattleArmorBreak_TimeScale01");
	}
}
