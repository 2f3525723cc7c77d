/*
 * Plays a looping frame animation on a loading indicator, moving to the next numbered sprite in
 * its atlas every 0.1 seconds. Play and Stop are keyed by a caller object: only a call made while
 * no caller holds it starts the animation, and only that same caller can stop it.
 */
using UnityEngine;

public sealed class GuiDelayImage : MonoBehaviour {

	UISprite uiSprite						= null;
	object callScript						= null;
	int index								= 0;
	readonly float time						= 0.1f;
    SimpleTimer timer						= new SimpleTimer();

	public void Play(object script)
    {
		if (callScript == null)
		{
        	callScript								= script;
			
			timer.Start();
			this.gameObject.SetActive(true);
		}
    }
	public void Stop(object script)
    {
		if (callScript == script)
		{
			timer.Stop();
			this.gameObject.SetActive(false);
			callScript = null;
		}
	}

	void Awake()
	{
		uiSprite = AssetObject.FindComponent<UISprite>(this.gameObject);
		
		ChangeSprite();
	}
	
	void Update()
	{
		if (timer.IsExpired(time))
		{
			ChangeSprite();
			timer.Start();
		}
	}

	void ChangeSprite()
	{
		if (uiSprite != null)
		{
			// The index goes back to 1 once it passes the number of sprites in the atlas.
			index++;
			if (index > uiSprite.atlas.spriteList.Count)
				index = 1;
		}

		foreach (UIAtlas.Sprite sp in uiSprite.atlas.spriteList)
		{
			// Picks the first sprite, in atlas order, whose name contains the index as text.
			if (!string.IsNullOrEmpty(sp.name) && sp.name.Contains(index.ToString()))
			{
				uiSprite.spriteName = sp.name;
				break;
			}
		}
	}
}
