using UnityEngine;

public sealed class GuiCoolTime : MonoBehaviour {
	/// <summary>
	/// The start count.
	/// </summary>
	private int startCount;
	/// <summary>
	/// The turn count.
	/// </summary>
	private int turnCount;	/// <summary>
	/// The tick value.
	/// </summary>
	private float tickValue;	/// <summary>
	/// The timer.
	/// </summary>
	private SimpleTimer timer = new SimpleTimer();	/// <summary>
	/// The decrease count.
	/// </summary>
	private int decreaseCount = 1;
	
	/// <summary>
	/// The manager.
	/// </summary>
	private GuiCoolTimeManager manager;
	/// <summary>
	/// The box collider.
	/// </summary>
	private BoxCollider boxCollider;	/// <summary>
	/// The ui sprite.
	/// </summary>
	private UISprite uiSprite;

	/// <summary>
	/// Reads the memory.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	public void ReadMemory(string key){
		// Saved keys are the given key plus "CoolTime" plus "Start" or "Turn". The pair must match
		// WriteMemory.
		var ID = key + "CoolTime";
		startCount = MonoSingleton<BattleMemory>.Instant.ReadValue(ID + "Start");
		var readValue = MonoSingleton<BattleMemory>.Instant.ReadValue(ID + "Turn");
		// A saved turn value of 0 means nothing is restored and the current state is kept.
		if(readValue != 0){
			Reset(startCount);
			turnCount = readValue;
			// Replays the turns already used by adding them back and decreasing them again, so the
			// fill animates from full down to the saved position. For example, start 5 with 3
			// remaining gives ticks 2.
			var ticks = startCount - turnCount;
			if(ticks > 0){
				turnCount += ticks;
				Decrease(ticks);
			}
		}
	}
	
	/// <summary>
	/// Writes the memory.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	public void WriteMemory(string key){
		var ID = key + "CoolTime";
		MonoSingleton<BattleMemory>.Instant.WriteValue(ID + "Start", startCount);
		MonoSingleton<BattleMemory>.Instant.WriteValue(ID + "Turn", turnCount);
	}
	
	/// <summary>
	/// Sets the mangaer.
	/// </summary>
	/// <param name='manager'>
	/// Manager.
	/// </param>
	public void SetMangaer(GuiCoolTimeManager manager){
		this.manager = manager;
	}
	
	/// <summary>
	/// Determines whether this instance is playing.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is playing; otherwise, <c>false</c>.
	/// </returns>
	public bool IsPlaying(){
		// The cooldown counts as playing while turns remain, or while the final fill animation is
		// still running.
		if(turnCount > 0){
			return true;
		}else{
			return timer.isPlaying;
		}
	}

	/// <summary>
	/// Show the specified show.
	/// </summary>
	/// <param name='show'>
	/// Show.
	/// </param>
	public void Show(bool show){
		if(uiSprite != null){
			uiSprite.gameObject.SetActive(show);
			uiSprite.enabled = show;
		}
		if(boxCollider != null){
			boxCollider.enabled = show;
		}
	}

	/// <summary>
	/// Reset the specified count.
	/// </summary>
	/// <param name='count'>
	/// Count.
	/// </param>
	public void Reset(int count){
		if(uiSprite != null){
			// A count of 0 or less leaves no turns and a full fill, with tickValue 0.
			if(count > 0){
				turnCount = count;
				tickValue = 1f / count;
				uiSprite.fillAmount = 1f;
			}else{
				turnCount = 0;
				tickValue = 0f;
				uiSprite.fillAmount = 1f;
			}
			startCount = count;
		}
	}
	
	/// <summary>
	/// Decrease this instance.
	/// </summary>
	public void Decrease(){
		Decrease(1);
	}
	
	/// <summary>
	/// Decrease the specified count.
	/// </summary>
	/// <param name='count'>
	/// Count.
	/// </param>
	public void Decrease(int count){
		// Does nothing once the count reaches zero. The count is not clamped, so decreasing by
		// more than what remains can make it negative.
		if(turnCount > 0){
			decreaseCount = count;
			turnCount -= decreaseCount;
			// Re-enables Update to run the one-second fill animation for this step.
			enabled = true;
			timer.Start();
		}
	}
	
	/// <summary>
	/// Gets the turn count.
	/// </summary>
	/// <returns>
	/// The turn count.
	/// </returns>
	public int GetTurnCount(){
		return turnCount;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake(){
		uiSprite = AssetObject.FindComponent<UISprite>(gameObject, "CoolTime");
		// This assumes a "CoolTime" sprite child exists, since uiSprite is dereferenced here.
		boxCollider = AssetObject.FindComponent<BoxCollider>(uiSprite.gameObject);
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () {
		Show(false);
		enabled = false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update(){
		if(timer.isPlaying){
			// Each decrease animates over one second. When it ends, the fill snaps to the
			// remaining share, or hides and notifies the manager at zero.
			if(timer.IsExpired(1f)){
				timer.Stop();
				enabled = false;
				if(turnCount == 0){
					uiSprite.fillAmount = 1f;
					Show(false);
					if(manager != null){
						manager.EndCoolTime();
					}
				}else{
					uiSprite.fillAmount = turnCount * tickValue;
				}
			}else{
				// The fill goes linearly from (turns + decrease) × tick down to turns × tick. With
				// 4 turns and 3 left after a decrease, it moves from 1.0 to 0.75.
				uiSprite.fillAmount = ((turnCount + decreaseCount) * tickValue) - (timer.GetTime() * tickValue);
			}
		}
	}
}
