/*
 * Shows a skill-name banner: PlayStart activates the object, hides the label and starts
 * ShowNotice, which after a short wait sets the label text and plays the BattleSkillName_Notice
 * clip. Update then deactivates the object once that clip stops.
 */
using System.Collections;
using UnityEngine;

public class GuiBattleSkillNotice : MonoBehaviour
{
    private Animation aniUI;
    private UILabel classSkillName;

    private bool playAnimation;
    private string strSkillName;

    private void Awake()
    {
        aniUI = GetComponent<Animation>();
        GameObject classObj = this.transform.FindChild("txt_SkillName").gameObject;
        if (classObj != null)
        {
            classSkillName = classObj.GetComponent<UILabel>();
        }
    }

	private void Start()
    {
	}
	
	private void Update()
    {
        // playAnimation is set only after the clip starts. This keeps Update, during the wait,
        // from taking the not-yet-playing animation for a finished one and hiding the banner.
        if (gameObject.activeSelf && playAnimation && !aniUI.isPlaying)
        {
            gameObject.SetActive(false);
            playAnimation = false;
        }
    }

    private IEnumerator ShowNotice(string strSkillName)
    {
        this.strSkillName = strSkillName;

        //! 애니메이션을 재생하기전 강제로 wait를 걸어준다. UI의 크기가 잡히지 않은 상태로 재생되는 문제를 해결하기 위해
        yield return new WaitForSeconds(0.1f);
        if(aniUI != null)
        {
            classSkillName.gameObject.SetActive(true);
            classSkillName.text = this.strSkillName.ToString();
            aniUI.Play("BattleSkillName_Notice");
            playAnimation = true;
        }
    }

    public void PlayStart(string strSkillName)
    {
        gameObject.SetActive(true);
        classSkillName.gameObject.SetActive(false);
        StartCoroutine(ShowNotice(strSkillName));
    }
}
