/*
 * Animates reward-selection spots: each spot opens, gathers to the centre, spreads back, flips as
 * a reward, and then either slides into a reward slot or shrinks and fades away. State shared by
 * every spot is static: PlayStart turns on effect loading and clears the list of reward x
 * positions, and PlayEnd turns loading off. PlaySpotOpen is called once per state and records that
 * state, because the FINISH branch depends on whether the previous state was SPREAD or REWARD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiCardDirectionSpot : MonoBehaviour {
    
    Animation animSpot;
    GameObject fxOpen;
    float prevPositionX;
    CardSpotState spotState;
    /// <summary>
    /// Read only in Start, so it affects only spots whose Start runs while it is set.
    /// </summary>
    static bool playActive = false;
    /// <summary>
    /// Collects the x position of every spot that reaches REWARD, shared so each spot can find its
    /// rank among them.
    /// </summary>
    static List<float> rewardList = new List<float>();

    void Awake()
    {
        animSpot = GetComponent<Animation>();
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // Queues and loads the effect prefab, yields a frame at a time until the loader is idle,
        // then creates the effect hidden under this spot. If REWARD arrives before that, fxOpen is
        // still null and no effect shows.
        if (playActive) {
            string strFxSpotPrefab = "GUI/FXSpotCard.prefab";
            MonoSingleton<AssetLoader>.Instant.AddLoadList(strFxSpotPrefab);
            MonoSingleton<AssetLoader>.Instant.StartLoading();

            while (MonoSingleton<AssetLoader>.Instant.IsLoading()) yield return null;

            fxOpen = AssetObject.CreateGameObject(strFxSpotPrefab, this.gameObject.transform);
            if (fxOpen != null) {
                fxOpen.transform.localPosition = new Vector3(0f, 0f, 0f);
                fxOpen.transform.localRotation = Quaternion.identity;
                fxOpen.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
    }

    int FindRewardIndex(float value)
    {
        // Sorts the shared list ascending and returns the first entry within 10 units of the
        // value, or -1 if none match. For example, [-160, 0, 160] with value 2 gives 1.
        rewardList.Sort();
        for (int i = 0; i < rewardList.Count; ++i) {
            if (Mathf.Abs(value - rewardList[i]) < 10f)
                return i;
        }

        return -1;
    }

    float GetSelectTragetPosition(int index)
    {
        // Maps a rank to a slot: one reward goes to the centre, two go to ±82.82, and three or
        // more go to -165.64, 0 and +165.64. An index of -1, or any index of 2 or more, falls into
        // the right-hand else branches.
        float fGab = 82.82f;

        if (rewardList.Count == 1) {
            return 0;
        }
        else if (rewardList.Count == 2) {
            if (index == 0) return -fGab;
            else return fGab;
        }
        else {
            if (index == 0) return -(fGab * 2);
            else if (index == 1) return 0;
            else return (fGab * 2);
        }
    }

    IEnumerator PlaySelectFinish()
    {
        // After 0.5 s, slides this spot in local space to the x of its rank's slot over 0.4 s.
        yield return new WaitForSeconds(0.5f);

        int index = FindRewardIndex(this.transform.localPosition.x);
        float fTargetX = GetSelectTragetPosition(index);

        iTween.MoveTo(this.gameObject, iTween.Hash("x", fTargetX,
                                                   "islocal", true,
                                                   "time", 0.4f,
                                                   "easetype", iTween.EaseType.easeOutQuad));
    }

    IEnumerator PlayNotSelectFinish()
    {
        // After 0.3 s, moves the spot to y 20 while shrinking it to 0.35 scale and fading it out,
        // all over 0.4 s.
        yield return new WaitForSeconds(0.3f);

        iTween.MoveTo(this.gameObject, iTween.Hash("y", 20,
                                                   "time", 0.4f,
                                                   "easetype", iTween.EaseType.easeOutQuad));

        Vector3 scale = new Vector3(0.35f, 0.35f, 0.35f);

        iTween.ScaleTo(this.gameObject, scale, 0.4f);
        iTween.FadeTo(this.gameObject, 0f, 0.4f);
    }

    public static void PlayStart()
    {
        playActive = true;
        rewardList.Clear();
    }

    public static void PlayEnd()
    {
        playActive = false;
    }

    public void PlaySpotOpen(CardSpotState state, int cardNo)
    {
        if (state == CardSpotState.CS_STATE_OPEN) {
            if (animSpot != null) {
                animSpot.Play("BattleSpotCard_Open");
            }
        }
        else if (state == CardSpotState.CS_STATE_GATHER) {
            // Saves the current x before moving to the centre, so SPREAD can return the spot to
            // it.
            prevPositionX = this.transform.localPosition.x;

            iTween.MoveTo(this.gameObject, iTween.Hash("x", 0,
                                                       "time", 0.2f,
                                                       "easetype", iTween.EaseType.easeOutQuad));
        }
        else if (state == CardSpotState.CS_STATE_SPREAD) {
            iTween.MoveTo(this.gameObject, iTween.Hash("x", prevPositionX,
                                                       "islocal", true,
                                                       "time", 0.3f,
                                                       "easetype", iTween.EaseType.easeInQuad));
        }
        else if (state == CardSpotState.CS_STATE_REWARD) {
            if (animSpot != null) {
                // The position is recorded only when the Animation exists, so only those spots
                // count in the reward ranking.
                rewardList.Add(this.transform.localPosition.x);
                animSpot.Play("BattleSpotCard_Reward");
                MonoSingleton<JukeBox>.Instant.Play("GA_CARDFLIP", false);
                if (fxOpen != null) {
                    fxOpen.SetActive(true);
                }
            }
        }
        else if (state == CardSpotState.CS_STATE_FINISH) {
            // The state is checked before the assignment below overwrites it with FINISH.
            if (spotState == CardSpotState.CS_STATE_SPREAD) {
                StartCoroutine(PlayNotSelectFinish());
            }
            else if (spotState == CardSpotState.CS_STATE_REWARD) {
                StartCoroutine(PlaySelectFinish());
            }
        }

        spotState = state;
    }
}
