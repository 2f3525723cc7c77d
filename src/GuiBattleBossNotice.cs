/*
 * Shows a boss skill's name for two seconds, then hides the banner and calls the manager's
 * CloseBossNotice. PlayStart sets the label and starts the timed close coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Warning banner with the name of a boss's phase skill; the manager is told when it closes.
/// </summary>
public class GuiBattleBossNotice : MonoBehaviour
{
    private const float showTime = 2.0f;

    private UILabel skillNameLabel;
    private GuiBattleBossNoticeManager manager;

    private void Awake()
    {
        skillNameLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_SkillName");
        gameObject.SetActive(false);
    }

    public void PlayStart(GuiBattleBossNoticeManager manager, string skillName)
    {
        this.manager = manager;
        gameObject.SetActive(true);
        if (skillNameLabel != null)
        {
            skillNameLabel.text = skillName;
        }
        // A second PlayStart while a notice is showing restarts the two-second wait, so the older
        // timer cannot close the newer notice early.
        StopAllCoroutines();
        StartCoroutine(Close());
    }

    private IEnumerator Close()
    {
        yield return new WaitForSeconds(showTime);
        gameObject.SetActive(false);
        if (manager != null)
        {
            manager.CloseBossNotice();
        }
    }
}
