/*
 * Drives the in-game HUD: the score and hit dials with their dots and needles, the HP ring with a
 * low-health blink, the progress bar, the skill icon and cooldown ring, a flying skill-ready
 * prompt, and the tutorial text and highlight blinks. InitRef registers the panel with
 * csInGameUIManager so that other scripts, such as csTutorialCheck, reach it through
 * m_InGameUIScripts. UpdateHit and TextFlying share m_SkillReady and m_TextFlying to announce each
 * hit threshold once, and UpdatePlayerSkillState rearms those thresholds.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面的UI控制
/// </summary>
public class csPanelInGame : csUIPanelBase
{
    /// <summary>
    /// 进度条
    /// </summary>
    public Slider m_ProcessSlider;
    /// <summary>
    /// 进度值
    /// </summary>
    public Text m_ProcessValueText;
    /// <summary>
    /// HP的Rect
    /// </summary>
    public RectTransform m_HPRT;
    /// <summary>
    /// HP的文本值
    /// </summary>
    public Text m_HPValueText;
    /// <summary>
    /// HP的圆环值
    /// </summary>
    public Image m_HPCircleImg;
    /// <summary>
    /// HP过低时闪烁的受伤图片
    /// </summary>
    public Image m_HPGetHurtImg;
    /// <summary>
    /// 得分的小球们
    /// </summary>
    public Image[] m_ScoreDots;
    /// <summary>
    /// Hit的小球们
    /// </summary>
    public Image[] m_HitDots;
    /// <summary>
    /// 得到小球的颜色
    /// </summary>
    public Color m_GetDotColor;
    /// <summary>
    /// 没得到小球的颜色
    /// </summary>
    public Color m_UnGetDotColor;

    /// <summary>
    /// Score的背景
    /// </summary>
    public Transform m_ScoreBGT;
    /// <summary>
    /// Score的值
    /// </summary>
    public Text m_ScoreText;
    /// <summary>
    /// Score的指针所在的位置
    /// </summary>
    public Image m_ScoreCircleImg;
    /// <summary>
    /// Score指针的大小
    /// </summary>
    public Transform m_ScoreCenter;

    /// <summary>
    /// Hit的背景
    /// </summary>
    public Transform m_HitBGT;
    /// <summary>
    /// Hit的值
    /// </summary>
    public Text m_HitText;
    /// <summary>
    /// Hit的指针所在的位置
    /// </summary>
    public Image m_HitCircleImg;
    /// <summary>
    /// Hit指针的大小
    /// </summary>
    public Transform m_HitCenter;

    /// <summary>
    /// 技能部分
    /// </summary>
    public GameObject m_SkillG;
    /// <summary>
    /// 技能Icon部分
    /// </summary>
    public Image m_SkillIconImg;
    /// <summary>
    /// 技能CD部分
    /// </summary>
    public Image m_SkillCircleImg;
    /// <summary>
    /// 技能的Icon图片
    /// </summary>
    public Sprite[] m_SkillIconSprites;
    /// <summary>
    /// One flag per hit threshold (5, 10, 15, 20). It is set when that threshold's prompt fires and
    /// cleared by UpdatePlayerSkillState.
    /// </summary>
    private bool[] m_SkillReady = new bool[4];
    /// <summary>
    /// 提醒文本
    /// </summary>
    public Text m_StateReadyText;
    /// <summary>
    /// TextFlying runs in progress; a hit without a new prompt clears the text only when none is.
    /// </summary>
    private int m_TextFlying;
    /// <summary>
    /// Low-HP blink direction: 0 raises the hurt image's alpha and 1 lowers it.
    /// </summary>
    private int m_HurtBlinkState;
    /// <summary>
    /// Last progress value written, which lets UpdateProcessInfo skip unchanged values. It starts
    /// at 0, so a first call with 0 writes nothing and the slider keeps its scene value.
    /// </summary>
    private int m_TempProcess;
    /// <summary>
    /// Faded in and out by ShowTutorial and HideTutorial; m_TutorialText is the text it shows.
    /// </summary>
    public CanvasGroup m_TutorialCanvas;
    public Text m_TutorialText;
    public GameObject m_TutorialShoot;
    public GameObject m_TutorialUseHit;
    public GameObject m_ScoreObj;
    public GameObject m_HPObj;
    public GameObject m_HITObj;
    public GameObject m_ProcessObj;

    /// <summary>
    /// Runs from csUIPanelBase.Awake before the panel registers in the manager's dictionary. The
    /// loops need at least three score dots and four hit dots, and they start all of them unlit.
    /// </summary>
    protected override void InitRef()
    {
        base.InitRef();

        csInGameUIManager.Instance.m_InGameUIScripts = this;

        m_ScoreText.text = "0\nPT";
        m_HitText.text = "0\nHIT";
        m_StateReadyText.text = string.Empty;

        for (int i = 0; i < 3; i++)
        {
            m_ScoreDots[i].color = m_UnGetDotColor;
        }
        for (int i = 0; i < 4; i++)
        {
            m_HitDots[i].color = m_UnGetDotColor;
        }
    }

    /// <summary>
    /// Opens instantly with no transition, so m_OpenState goes straight to 1 and csUIManagerBase
    /// starts forwarding DoUpdate on its next Update. Every show also forces the time scale back to
    /// 1.
    /// </summary>
    public override void Show()
    {
        Time.timeScale = 1;
        m_Body.SetActive(true);
        m_OpenState = 1;
    }

    /// <summary>
    /// 更新分数信息
    /// </summary>
    /// <param name="Score"></param>
    public void UpdateScoreInfo(float Score)
    {
        m_ScoreText.text = Score.ToString() + "\nPT";
        // Fill is the share of the perfect score, clamped: 150 out of 300 gives 0.5, and anything
        // above 300 stays full.
        m_ScoreCircleImg.fillAmount = Mathf.Clamp(Score / csGameManager.Instance.m_PerfectScore, 0, 1);
        m_ScoreBGT.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        m_ScoreBGT.DOScale(1, 0.2f);

        // Dots follow the current rating in csUserData: a rating of 2 lights dots 0 and 1 and
        // greys out dot 2.
        for (int i = 0; i < 3; i++)
        {
            if (i < csUserData.m_ThisLevelTempRating)
            {
                m_ScoreDots[i].color = m_GetDotColor;
            }
            else
            {
                m_ScoreDots[i].color = m_UnGetDotColor;
            }
        }
    }

    /// <summary>
    /// 更新分数的指针
    /// </summary>
    public void RotateScoreCenter()
    {
        // Turns the needle by -30 degrees per second of frame time; it moves only as often as it
        // is called.
        m_ScoreCenter.Rotate(new Vector3(0, 0, Time.deltaTime * -30));
    }

    /// <summary>
    /// 得分指针转回0点
    /// </summary>
    public void RotateToScoreEnd()
    {
        StartCoroutine(RotateToEnd(m_ScoreCenter));
    }

    /// <summary>
    /// 更新Hit
    /// </summary>
    /// <param name="Hit"></param>
    public void UpdateHit(int Hit)
    {
        // Integer division counts the five-hit blocks reached: 12 hits gives 2, which lights dots
        // 0 and 1. The dial fills over 20 hits, so 12 hits gives 0.6.
        int steps = Hit / 5;
        m_HitText.text = Hit.ToString() + "\nHIT";
        m_HitCircleImg.fillAmount = Mathf.Clamp(Hit / 20f, 0, 1);
        m_HitBGT.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        m_HitBGT.DOScale(1, 0.2f);

        for (int i = 0; i < 4; i++)
        {
            if (i < steps)
            {
                m_HitDots[i].color = m_GetDotColor;
            }
            else
            {
                m_HitDots[i].color = m_UnGetDotColor;
            }
        }

        // Resets the prompt's position and scale, because a finished TextFlying leaves it shrunk
        // to zero at the corner.
        m_StateReadyText.transform.localPosition = Vector3.zero;
        m_StateReadyText.transform.localScale = Vector3.one;
        // Only the lowest unannounced threshold fires per call. Going from 4 to 12 hits announces
        // 5 now and 10 on the next call, because 12 still passes the second test once flag 0 is
        // set.
        if (Hit >= 5 && !m_SkillReady[0])
        {
            m_SkillReady[0] = true;
            m_StateReadyText.text = xmLocalizationManager.Instance.GetTextNameById("100001");
            StartCoroutine(TextFlying(1));
        }
        else if (Hit >= 10 && !m_SkillReady[1])
        {
            m_SkillReady[1] = true;
            m_StateReadyText.text = xmLocalizationManager.Instance.GetTextNameById("100002");
            StartCoroutine(TextFlying(2));
        }
        else if (Hit >= 15 && !m_SkillReady[2])
        {
            m_SkillReady[2] = true;
            m_StateReadyText.text = xmLocalizationManager.Instance.GetTextNameById("100003");
            StartCoroutine(TextFlying(3));
        }
        else if (Hit >= 20 && !m_SkillReady[3])
        {
            m_SkillReady[3] = true;
            m_StateReadyText.text = xmLocalizationManager.Instance.GetTextNameById("100004");
            StartCoroutine(TextFlying(4));
        }
        else if (m_TextFlying == 0)
        {
            m_StateReadyText.text = string.Empty;
        }
    }

    /// <summary>
    /// Animates the prompt in three phases: 0.3 s rising from the origin to 60 units up while
    /// fading in, 1 s drifting up to 80, then 0.3 s flying to (115, 168) while shrinking to
    /// nothing. Each weight runs from 1 down to 0, so the second Lerp argument is where a phase
    /// starts and the first is where it ends.
    /// </summary>
    private IEnumerator TextFlying(int step)
    {
        m_TextFlying++;
        float Timer1 = 0.3f;
        while (Timer1 > 0)
        {
            // On the last frame the timer drops below zero; Lerp clamps the weight, so each phase
            // ends exactly on its target.
            Timer1 -= Time.deltaTime;

            m_StateReadyText.transform.localPosition = Vector3.Lerp(Vector3.up * 60, Vector3.zero, Timer1 / 0.3f);
            m_StateReadyText.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), Timer1 / 0.3f);

            yield return null;
        }

        float Timer2 = 1f;
        while (Timer2 > 0)
        {
            Timer2 -= Time.deltaTime;

            m_StateReadyText.transform.localPosition = Vector3.Lerp(Vector3.up * 80, Vector3.up * 60, Timer2 / 1f);

            yield return null;
        }

        float Timer3 = 0.3f;
        while (Timer3 > 0)
        {
            Timer3 -= Time.deltaTime;

            m_StateReadyText.transform.localPosition = Vector3.Lerp(new Vector3(115, 168, 0), Vector3.up * 80, Timer3 / 0.3f);
            m_StateReadyText.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Timer3 / 0.3f);

            yield return null;
        }
        // Relights the reached dot after the flight, if the hit count still meets the threshold;
        // step 2 checks 10 hits and lights dot 1.
        if (csUserData.m_ThisLevelTempHit >= step * 5)
        {
            m_HitDots[step - 1].color = m_GetDotColor;
        }
        m_TextFlying--;
    }


    /// <summary>
    /// 更新Hit的指针
    /// </summary>
    public void RotateHitCenter()
    {
        m_HitCenter.Rotate(new Vector3(0, 0, Time.deltaTime * -30));
    }

    /// <summary>
    /// Hit的指针转回0点
    /// </summary>
    public void RotateToHitEnd()
    {
        StartCoroutine(RotateToEnd(m_HitCenter));
    }

    /// <summary>
    /// 指针旋转回终点
    /// </summary>
    /// <param name="T"></param>
    /// <returns></returns>
    private IEnumerator RotateToEnd(Transform T)
    {
        // DeltaAngle folds the 0 to 360 Euler value into -180 to 180, so the loop keeps turning
        // until the needle is within 1 degree of zero on either side.
        while (Mathf.Abs(Mathf.DeltaAngle(T.localEulerAngles.z, 0)) > 1)
        {
            T.Rotate(new Vector3(0, 0, Time.deltaTime * -30));
            yield return null;
        }

        T.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// 更新进度条
    /// </summary>
    /// <param name="process"></param>
    public void UpdateProcessInfo(int process)
    {
        if (m_TempProcess != process)
        {
            m_ProcessValueText.text = process.ToString();
            m_ProcessSlider.value = process;
            m_TempProcess = process;
        }
    }

    /// <summary>
    /// 更新HP
    /// </summary>
    /// <param name="hp"></param>
    public void UpdateHPInfo(float hp)
    {
        // The label truncates and then clamps, so 24.9 shows 24% and -5 shows 0%; the ring fill
        // uses the raw value.
        m_HPValueText.text = Mathf.Clamp((int)hp, 0, 100) + "%";
        m_HPCircleImg.fillAmount = hp / 100f;
        // Below 25 HP, each call moves the overlay's alpha by 0.1, so the blink speed depends on
        // how often this method is called.
        if (hp < 25)
        {
            if (!m_HPGetHurtImg.gameObject.activeInHierarchy)
            {
                m_HPGetHurtImg.gameObject.SetActive(true);
            }
            if (m_HurtBlinkState == 0)
            {
                if (m_HPGetHurtImg.color.a < 1)
                {
                    m_HPGetHurtImg.color = new Color(1, 1, 1, m_HPGetHurtImg.color.a + 0.1f);
                }
                else
                {
                    m_HurtBlinkState = 1;
                }
            }
            // This is a separate if, not an else-if, so the call that flips the state to 1 also
            // takes the first 0.1 off.
            if (m_HurtBlinkState == 1)
            {
                if (m_HPGetHurtImg.color.a > 0)
                {
                    m_HPGetHurtImg.color = new Color(1, 1, 1, m_HPGetHurtImg.color.a - 0.1f);
                }
                else
                {
                    m_HurtBlinkState = 0;
                }
            }
        }
        else
        {
            // Hiding keeps the current alpha and blink state, so the blink resumes from that point
            // if HP falls again.
            if (m_HPGetHurtImg.gameObject.activeSelf)
            {
                m_HPGetHurtImg.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示加HP的提示效果
    /// </summary>
    public void ShowAddHPAnim()
    {
        m_HPRT.sizeDelta = new Vector2(75, 60);
        m_HPRT.DOSizeDelta(new Vector2(60, 60), 0.1f);
    }

    /// <summary>
    /// 更新玩家技能状态，1-3是在线技能
    /// </summary>
    /// <param name="state"></param>
    public void UpdatePlayerSkillState(int state)
    {
        // State 0 hides the skill group; any other state picks sprite state - 1, so state 1 uses
        // the first icon.
        if (state == 0)
        {
            if (m_SkillG.activeSelf)
            {
                m_SkillG.SetActive(false);
            }
        }
        else
        {
            if (!m_SkillG.activeSelf)
            {
                m_SkillG.SetActive(true);
            }
            m_SkillIconImg.sprite = m_SkillIconSprites[state - 1];

        }
        // Rearms all four thresholds, so UpdateHit announces them again even if the hit count
        // already passes them.
        for (int i = 0; i < m_SkillReady.Length; i++)
        {
            m_SkillReady[i] = false;
        }
    }

    /// <summary>
    /// 更新Hit技能CD
    /// </summary>
    /// <param name="process"></param>
    public void UpdateUseHitProcess(float process)
    {
        m_SkillCircleImg.fillAmount = process;
    }

    /// <summary>
    /// Sets the text at once and fades the canvas in over one second; HideTutorial fades it out
    /// over the same time.
    /// </summary>
    public void ShowTutorial(string content)
    {
        m_TutorialText.text = content;

        m_TutorialCanvas.DOFade(1, 1);
    }

    public void HideTutorial()
    {
        m_TutorialCanvas.DOFade(0, 1);
    }

    public void ShowShootAnim()
    {
        m_TutorialShoot.SetActive(true);
    }

    public void HideShootAnim()
    {
        m_TutorialShoot.SetActive(false);
    }

    public void ShowUseHitAnim()
    {
        m_TutorialUseHit.SetActive(true);
    }

    public void HideUseHitAnim()
    {
        m_TutorialUseHit.SetActive(false);
    }

    public void ShowHPTutorial()
    {
        StartCoroutine(HPTutorialAnim());
    }
    /// <summary>
    /// Blinks the section once (on, off for 0.1 s, then on again) using scaled time; the hit, score
    /// and progress versions below repeat this.
    /// </summary>
    private IEnumerator HPTutorialAnim()
    {
        m_HPObj.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        m_HPObj.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        m_HPObj.SetActive(true);
    }

    public void ShowHITTutorial()
    {
        StartCoroutine(HITTutorialAnim());
    }
    private IEnumerator HITTutorialAnim()
    {
        m_HITObj.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        m_HITObj.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        m_HITObj.SetActive(true);
    }

    public void ShowScoreTutorial()
    {
        StartCoroutine(ScoreTutorialAnim());
    }
    private IEnumerator ScoreTutorialAnim()
    {
        m_ScoreObj.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        m_ScoreObj.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        m_ScoreObj.SetActive(true);
    }

    public void ShowProcessTutorial()
    {
        StartCoroutine(ProcessTutorialAnim());
    }
    private IEnumerator ProcessTutorialAnim()
    {
        m_ProcessObj.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        m_ProcessObj.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        m_ProcessObj.SetActive(true);
    }

    /// <summary>
    /// Closes instantly and runs the callback in the same call, so a switch made by
    /// csUIManagerBase.OpenPanel completes at once.
    /// </summary>
    public override void Hide(TweenCallback callback)
    {
        m_Body.SetActive(false);
        m_OpenState = -1;
        if (callback != null)
        {
            callback();
        }
    }
}
