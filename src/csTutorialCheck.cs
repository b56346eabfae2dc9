/*
 * When a Camera-tagged object enters this trigger, plays its list of localized tutorial texts one
 * after another on the in-game panel. The GameObject's name selects extras: blinking HUD sections,
 * or unlocking player shooting and the hit skill. It can slow the player through csPlayer's
 * tutorial flags, releasing them at the end or after an entry with hide time 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csTutorialCheck : MonoBehaviour
{
    public List<TutorialContent> m_Tutorials;
    private csPanelInGame m_InGameScript;
    public bool m_NeedStopPlayer;
    private csPlayer m_Player;
    private BoxCollider m_Collider;
    private bool m_ShowShootTutorial;
    private bool m_ShowUseHitTutorial;

    private IEnumerator Start()
    {
        m_Collider = GetComponent<BoxCollider>();
        // Reads the shared references only after the first frame ends, once that frame's Awake and
        // Start calls have run.
        yield return new WaitForEndOfFrame();
        m_InGameScript = csInGameUIManager.Instance.m_InGameUIScripts;
        m_Player = csGameManager.Instance.m_Player;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Camera"))
        {
            // Disabling the collider makes the zone fire only once.
            m_Collider.enabled = false;
            if (m_NeedStopPlayer)
            {
                m_Player.m_TutorialSpeedDown = true;
                m_Player.m_TutorialSpeedUp = false;
            }
            if (gameObject.name == "T_EnergyCircle")
            {
                StartCoroutine(ShowHPTutorial());
            }
            else if (gameObject.name == "T_HitTeach")
            {
                StartCoroutine(ShowHITTutorial());
            }
            
            StartCoroutine(ShowTutorial());
        }
    }

    private IEnumerator ShowHPTutorial()
    {
        yield return new WaitForSeconds(1);
        m_InGameScript.ShowHPTutorial();
    }
    private IEnumerator ShowHITTutorial()
    {
        yield return new WaitForSeconds(1);
        m_InGameScript.ShowHITTutorial();
    }
    private IEnumerator ShowScoreTutorial()
    {
        yield return new WaitForSeconds(1);
        m_InGameScript.ShowScoreTutorial();
    }
    private IEnumerator ShowProcessTutorial()
    {
        yield return new WaitForSeconds(1);
        m_InGameScript.ShowProcessTutorial();
    }

    private IEnumerator ShowTutorial()
    {
        for (int i = 0; i < m_Tutorials.Count; i++)
        {
            // On the shoot or hit zone, an entry with hide time -1 enables that ability and its
            // hint animation. On the point zone, entries 0 and 5 blink the score and progress
            // sections after one second.
            if (m_Tutorials[i].m_TimeToHide == -1 && gameObject.name == "T_ShootTeach")
            {
                m_InGameScript.ShowShootAnim();
                m_ShowShootTutorial = true;
                m_Player.m_PlayerCanShoot = true;
            }
            else if (m_Tutorials[i].m_TimeToHide == -1 && gameObject.name == "T_HitTeach")
            {
                m_InGameScript.ShowUseHitAnim();
                m_ShowUseHitTutorial = true;
                m_Player.m_PlayerCanUseHit = true;
            }
            else if (gameObject.name == "T_PointTeach")
            {
                if (i == 0)
                {
                    StartCoroutine(ShowScoreTutorial());
                }
                else if (i == 5)
                {
                    StartCoroutine(ShowProcessTutorial());
                }
            }
            // Waits for each entry's show-and-hide cycle to finish before starting the next one.
            yield return StartCoroutine(ShowHide(i));
        }

        if (m_NeedStopPlayer)
        {
            m_Player.m_TutorialSpeedDown = false;
            m_Player.m_TutorialSpeedUp = true;
        }
    }

    private IEnumerator ShowHide(int index)
    {
        m_InGameScript.ShowTutorial(xmLocalizationManager.Instance.GetTextNameById(m_Tutorials[index].m_TutorialID));
        yield return new WaitForSeconds(1);
        // A hide time of -1 holds this entry on screen, checked each frame, until its m_TimeToHide
        // is changed to another value.
        while (m_Tutorials[index].m_TimeToHide == -1)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(m_Tutorials[index].m_TimeToHide);
        m_InGameScript.HideTutorial();
        // A hide time of 0 releases the player right after the text starts fading and removes any
        // shooting or hit hint shown by this zone.
        if (m_Tutorials[index].m_TimeToHide == 0)
        {
            m_Player.m_TutorialSpeedDown = false;
            m_Player.m_TutorialSpeedUp = true;
            if (m_ShowShootTutorial)
            {
                m_InGameScript.HideShootAnim();
            }
            if (m_ShowUseHitTutorial)
            {
                m_InGameScript.HideUseHitAnim();
            }
        }
        yield return new WaitForSeconds(1);
    }
}

[System.Serializable]
public class TutorialContent
{
    /// <summary>
    /// Localization ID, plus the seconds to stay shown after the first second; ShowHide treats -1
    /// and 0 as special values.
    /// </summary>
    public string m_TutorialID;
    public float m_TimeToHide;
}
