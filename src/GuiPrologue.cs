/*
 * Plays a paged prologue in which each page shows two pictures and two text lines with voice
 * clips. ShowPrologueStep starts a page and shows the first line. PrologueTextEnd waits out the
 * rest of the clip, and Update then appends the second line. PrologueTextAppendEnd enables the
 * prev, next or finish button. Button clicks fade the page out, and the label fade's completion
 * callback re-enters ShowPrologueStep. skipState tracks progress within the page, so StopText can
 * advance one stage per call. currentTextCount is the 1-based index of the next line and moves by
 * lineCount per page.
 */
using System;
using UnityEngine;

public class GuiPrologue : MonoBehaviour
{
    /// <summary>
    /// Stages of one page in order: first line typing, first line forced complete, second line
    /// typing, second line forced complete, sound stopped, done.
    /// </summary>
    public enum SkipState {
        NonSkip_1 = 0,
        SkipText_1,
        NonSkip_2,
		SkipText_2,
        skipSound,
        finish
    }
	
	/// <summary>
	/// Lines per page; controls the picture pair, the counter step and the prev rewind.
	/// </summary>
	private readonly int lineCount = 2;
    private bool showTextAppend;
    private SimpleTimer timer = new SimpleTimer();
    private float appendDelayTime = 0.0f;
    private string sendMessageFunction = string.Empty;
    private GameObject sendMessageObject = null;
    private UICollection prologueUI;
    /// <summary>
    /// 1-based index of the next line to show. After the first page it is 3, after the second page
    /// 5, and so on.
    /// </summary>
    private int currentTextCount = 1;
    private int allTextCount;
    private AudioSource scriptSoundSource = null;
    
	private SkipState _skipState = SkipState.NonSkip_1;
    public SkipState skipState
    {
        get { return _skipState; }
        set { _skipState = value; }
    }

    void Awake()
    {
        prologueUI = GetComponent<UICollection>();
        scriptSoundSource = gameObject.AddComponent<AudioSource>();
    }
    void OnDestroy()
    {
        sendMessageObject = null;
        sendMessageFunction = string.Empty;
    }
    void Update()
    {
        // Fires once the delay set by PrologueTextEnd has elapsed. Stopping the timer keeps the
        // append from repeating.
        if (timer.isPlaying && timer.IsExpired(appendDelayTime))
        {
            timer.Stop();
            appendDelayTime = 0;
            // Only appends if StopText has not already moved the page on to the second line.
            if ( skipState == SkipState.NonSkip_1 || skipState == SkipState.SkipText_1 ){
                 skipState = SkipState.NonSkip_2;
                 // currentTextCount was already advanced past the page, so minus 1 is the page's
                 // second line. Example: page starting at 1 leaves the counter at 3, giving step
                 // 2, which is text index 1.
                 SetTextAppend(currentTextCount - 1);
                 PlayScriptSound(currentTextCount - 1);
            }
        }
    }
    private void FadeTo(GameObject target, float time, float delay, float alpha)
    {
        iTween.FadeTo(target, iTween.Hash("time", time, "delay", delay, "alpha", alpha, "easetype", iTween.EaseType.linear));
    }
    private void FadeTo(GameObject target, float time, float delay, float alpha, GameObject callBack)
    {
        // The oncomplete callback FadeToEnd is invoked on callBack; HidePage passes this object so
        // the next page starts after the fade.
        iTween.FadeTo(target, iTween.Hash("time", time, "delay", delay, "alpha", alpha, "easetype", iTween.EaseType.linear, "oncomplete", "FadeToEnd", "oncompletetarget", callBack));
    }
    private void FadeToEnd()
    {
        ShowPrologueStep();
    }
    private void PrologueTextEnd()
    {
        // Handlers unsubscribe themselves so each SetText call produces exactly one callback.
        prologueUI.GetUIComponent<UILabelSplitShow>("Label_Content").OnFinished -= PrologueTextEnd;
        // view text append
        appendDelayTime = scriptSoundSource.clip != null ? scriptSoundSource.clip.length - scriptSoundSource.time : 0;
		appendDelayTime = appendDelayTime < 0 ? 0 : appendDelayTime;
        timer.Start();
    }
    private void PrologueTextAppendEnd()
    {
        prologueUI.GetUIComponent<UILabelSplitShow>("Label_Content").OnFinished -= PrologueTextAppendEnd;
		// After the first page the counter is lineCount + 1 = 3, so only next is offered. On the
		// last page prev and finish are offered.
		if ( currentTextCount == (lineCount+1) ) {
			SetActiveNextButton(true);
		} else if ( currentTextCount >= allTextCount ) {
			SetActivePrevButton(true);
			SetFinishButton();
		} else {
			SetActivePrevButton(true);
			SetActiveNextButton(true);
		}
    }
    private void OnClickPrev()
    {
        // Collider is turned off until SetActivePrevButton re-enables it on a later page.
        prologueUI.GetUIGameObject("Button_Prev").GetComponent<BoxCollider>().enabled = false;
        // Rewinds two pages because the counter already points past the current one. Example: on
        // page two the counter is 5, and 5 - 4 = 1 redisplays page one once the fade ends.
        currentTextCount = currentTextCount - (lineCount*2);
        HidePage();
        timer.Stop();    
    }
    private void OnClickNext()
    {
       prologueUI.GetUIGameObject("Button_Next").GetComponent<BoxCollider>().enabled = false;
       HidePage();
       timer.Stop();
    }
    private void OnClickFinish()
    {
        // Requires SetMessageFunction to have set a target. The message is sent even if no
        // receiver exists.
        sendMessageObject.SendMessage(sendMessageFunction, SendMessageOptions.DontRequireReceiver);
    }
    public void Initialize()
    {
        allTextCount = MonoSingleton<PrologueData>.Instant.AllTextCount;
        // Initialize should run before ShowPrologueStep so allTextCount is loaded. Otherwise it
        // stays 0 and no page is shown.
        SetButtonLabel(MonoSingleton<PrologueData>.Instant.ButtonText);
        SetActivePrevButton(false);
        SetActiveNextButton(false);
    }
    public void ShowPrologueStep()
    {
        // When the counter reaches allTextCount, no further page starts.
        if (currentTextCount < allTextCount)
        {
            skipState = SkipState.NonSkip_1;
            // Permits one append for this page. SetTextAppend clears it.
            showTextAppend = true;
            SetActivePrevButton(false);
            SetActiveNextButton(false);
            UISprite topSprite = prologueUI.GetSprite("Sprite_Top");
            UISprite bottomSprite = prologueUI.GetSprite("Sprite_Bottom");
            // Picture names use the line index, so page one shows pictures 1 and 2, and page two
            // shows 3 and 4.
            topSprite.spriteName = string.Concat("ProloguePicture", currentTextCount);
            bottomSprite.spriteName = string.Concat("ProloguePicture", currentTextCount+1);
            FadeTo(topSprite.gameObject, 0.6f, 0, 1);
            FadeTo(bottomSprite.gameObject, 0.6f, 0.2f, 1);
            SetText(currentTextCount);
            PlayScriptSound(currentTextCount);
			currentTextCount+=(lineCount);
        }
    }
    /// <summary>
    /// Each call advances the current page by one skip stage and returns false. It returns true
    /// only once the state is finish.
    /// </summary>
    public bool StopText()
    {
        // 씬 이동시 출력중지
        if ( skipState == SkipState.NonSkip_1 || skipState == SkipState.NonSkip_2 ) {
            // AllShow completes the typing line at once.
            skipState = (skipState == SkipState.NonSkip_1) ? SkipState.SkipText_1 : SkipState.SkipText_2;
            prologueUI.GetUIComponent<UILabelSplitShow>("Label_Content").AllShow();
            return false;
        }
        
        if ( skipState == SkipState.SkipText_1) {
            skipState = SkipState.NonSkip_2;
            SetTextAppend(currentTextCount - 1);
            PlayScriptSound(currentTextCount - 1);
            return false;
        }
        
        if ( skipState == SkipState.SkipText_2) {
            skipState = SkipState.skipSound;
            if ( scriptSoundSource.clip != null ) {
                scriptSoundSource.Stop();
            }
            return false; 
        }
        
        if ( skipState == SkipState.skipSound) {
            // Only the last page moves on to finish; other pages stay in skipSound until a button
            // starts the next page.
            if ( currentTextCount >= allTextCount ) {
                skipState = SkipState.finish;
            }
            return false; 
        }        
        
        return true;
    }
    /// <summary>
    /// Forces the text fully shown and jumps straight to finish.
    /// </summary>
    public bool EndPrologue()
    {
        prologueUI.GetUIComponent<UILabelSplitShow>("Label_Content").AllShow();
        skipState = SkipState.finish;
        return true;
    }
    public void SetMessageFunction(GameObject target, string functionName)
    {
        sendMessageObject = target;
        sendMessageFunction = functionName;
    }
    private void SetActivePrevButton(bool sw)
    {
        // Re-enables the collider that the click handlers disable.
        prologueUI.GetUIGameObject("Button_Prev").GetComponent<BoxCollider>().enabled = true;
        prologueUI.SetActive("Button_Prev", sw);
    }
    private void SetActiveNextButton(bool sw)
    {
        prologueUI.GetUIGameObject("Button_Next").GetComponent<BoxCollider>().enabled = true;
        // Resets the handler because SetFinishButton repoints the same button to OnClickFinish on
        // the last page.
        prologueUI.GetUIGameObject("Button_Next").GetComponent<UIButtonMessage>().functionName = "OnClickNext";
        prologueUI.SetActive("Button_Next", sw);
    }
    private void SetFinishButton()
    {
        prologueUI.GetUIGameObject("Button_Next").GetComponent<BoxCollider>().enabled = true;
        prologueUI.GetUIGameObject("Button_Next").GetComponent<UIButtonMessage>().functionName = "OnClickFinish";
        prologueUI.SetActive("Button_Next", true);
    }
    private void SetButtonLabel(string text)
    {
        // ButtonText must contain a '|' separating prev and next labels; without one, index 1
        // throws.
        prologueUI.GetUIGameObject("Button_Prev").GetComponentInChildren<UILabel>().text = text.Split('|')[0];
        prologueUI.GetUIGameObject("Button_Next").GetComponentInChildren<UILabel>().text = text.Split('|')[1];
    }
    private void SetText(int step)
    {
        // Steps are 1-based; PrologueData text and sound lookups are 0-based.
        string text = MonoSingleton<PrologueData>.Instant.GetText(step - 1);
        // With empty text no OnFinished handler is added, so the second line and buttons never
        // follow for that page.
        if (string.IsNullOrEmpty(text) == false)
        {
            prologueUI.GetLabel("Label_Content").alpha = 1;
            prologueUI.GetUIComponent<UILabelSplitShow>("Label_Content").OnFinished += PrologueTextEnd;
            prologueUI.GetUIComponent<UILabelSplitShow>("Label_Content").SetText(text);
        }
    }
    private void SetTextAppend(int step)
    {
        if (showTextAppend == true)
        {
            string text = MonoSingleton<PrologueData>.Instant.GetText(step - 1);
            if (string.IsNullOrEmpty(text) == false)
            {
                showTextAppend = false;
                prologueUI.GetLabel("Label_Content").alpha = 1;
                prologueUI.GetUIComponent<UILabelSplitShow>("Label_Content").OnFinished += PrologueTextAppendEnd;
                prologueUI.GetUIComponent<UILabelSplitShow>("Label_Content").SetTextAppend(text, 2);
            }
        }
    }
    /// <summary>
    /// Replaces any playing clip. A missing clip leaves the previous clip and its position in
    /// place, which PrologueTextEnd then measures.
    /// </summary>
    private void PlayScriptSound(int step)
    {
        AudioClip clip = MonoSingleton<PrologueData>.Instant.GetSound(step - 1);
        if (clip != null)
        {
            if ( scriptSoundSource.clip != null ) {
                scriptSoundSource.Stop();
            }
            scriptSoundSource.clip = clip;
            scriptSoundSource.volume = 1f;
            scriptSoundSource.loop = false;
            scriptSoundSource.Play();
        }
    }
    private void HidePage()
    {
        FadeTo(prologueUI.GetSprite("Sprite_Top").gameObject, 0.5f, 0, 0);
        FadeTo(prologueUI.GetSprite("Sprite_Bottom").gameObject, 0.5f, 0, 0);
        // Only the label fade carries the callback, so the next page starts once the text fade
        // completes.
        FadeTo(prologueUI.GetLabel("Label_Content").gameObject, 0.5f, 0, 0, this.gameObject);
    }
}
