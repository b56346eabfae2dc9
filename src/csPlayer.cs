/*
 * Drives the player through a forward-running level. Each physics step moves it along +z at a
 * speed taken from a fixed base, an animation curve keyed to progress, or tutorial ramps. The same
 * step applies any roll that triggers such as csRotateTrigger have set, drains HP in proportion to
 * the distance covered, and sends HP and progress to the in-game UI. Each frame in play, a ray
 * from the camera anchor locks onto tagged targets. A tap fires by sending OnRayCast to the hit
 * collider, a swipe spends collected hits on a timed prop state, and back pauses. When m_CanMove
 * is cleared, the player coasts to a halt and opens the game-over or success panel once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class csPlayer : MonoBehaviour
{
    /// <summary>
    /// Level length along z; it scales both the speed-curve time and the progress percentage, so it
    /// must be nonzero.
    /// </summary>
    public float EndDistance;
    public float OtherDistance;
    public float ResetFloatAdd;
    public bool m_CanMove = true;
    public float m_BaseMoveSpeed;
    /// <summary>
    /// When true, speed comes from m_BaseMoveSpeed plus the curve, and the tutorial ramps are
    /// ignored.
    /// </summary>
    public bool m_MovedByCurve = false;
    public AnimationCurve m_MoveSpeedCurve;
    /// <summary>
    /// Distance moved per physics step; it starts at 0, so the first step does not move, and it
    /// also sets the HP drain.
    /// </summary>
    private float m_RealMoveSpeed;
    public bool m_PlayerRotated = false;
    /// <summary>
    /// Degrees of roll still to apply; each physics step subtracts the absolute rotate speed.
    /// </summary>
    public float m_PlayerNeedRotateAngle;
    public float m_PlayerRotateSpeed;
    /// <summary>
    /// Divisor that turns distance per step into HP lost.
    /// </summary>
    public float m_SpeedConvertHP;
    /// <summary>
    /// True during the two-second window after a hit, when further hits are ignored.
    /// </summary>
    public bool m_IsHurt = false;
    public bool m_IsDead = false;
    public bool m_PlayerCanShoot = true;
    public bool m_PlayerCanUseHit = true;
    public PropState m_PlayerState = PropState.None;
    private bool m_LockTarget = false;
    private Transform m_ThisT;
    /// <summary>
    /// Capped at 100 by AddHP and FullLife; 0.5 or less counts as empty.
    /// </summary>
    private float m_TotalHP = 100;
    Ray aray;
    RaycastHit ahit;
    private List<GameObject> m_RayList;
    /// <summary>
    /// A cube loaded from Resources, shown for 0.1 s as the shot beam and parented under the camera
    /// anchor.
    /// </summary>
    private GameObject m_RayPre;
    /// <summary>
    /// Makes the result panel open only once after the player stops.
    /// </summary>
    private bool m_ShowResult = false;
    /// <summary>
    /// Asks a running StartProp loop to stop; the coroutine that sees it clears it and exits
    /// without resetting m_PlayerState.
    /// </summary>
    private bool Break;

    public float m_TutorialTempSpeed;
    /// <summary>
    /// Tutorial ramps: speed-down lowers speed by 0.01 per step to 0, and speed-up raises it by
    /// 0.01 per step to m_TutorialTempSpeed and then clears itself.
    /// </summary>
    public bool m_TutorialSpeedDown = false;
    public bool m_TutorialSpeedUp = false;
    /// <summary>
    /// Count shots and prop uses in the level named "Room1" so the matching tutorial hints can be
    /// hidden.
    /// </summary>
    int m_ShootCount = 0;
    int m_UseHitCount = 0;
    public csTutorialCheck m_ShootTutorialCheck;
    public csTutorialCheck m_UseHitTutorialCheck;

    private void Awake()
    {
        // csGameManager.Instance.m_CenterAnchorT must already exist, since the beam is parented to
        // it 0.2 units below the anchor.
        m_ThisT = transform;
        m_RayPre = Instantiate(Resources.Load("CubeRay")) as GameObject;
        m_RayPre.transform.parent = csGameManager.Instance.m_CenterAnchorT;
        m_RayPre.transform.localPosition = new Vector3(0, -0.2f, 0);
        m_RayPre.transform.localEulerAngles = Vector3.zero;
        m_RayPre.SetActive(false);
    }

    private void Update()
    {
        // Nothing here runs while a scene load is flagged.
        if (csGameSettings.m_IsLoading) return;

        if (csGameSettings.m_CurrentGameState == GameState.InGame)
        {
            // Aiming runs before the fire check, so m_LockTarget and ahit describe this frame's
            // ray when a tap arrives.
            if (m_PlayerCanShoot)
            {
                AimToTarget();
            }
            //如果按下触发键，且角色可以射击
            if ((csInputBase.Instance.SingleTap || Input.GetKeyDown(KeyCode.JoystickButton5)) && m_PlayerCanShoot)
            {
                // A tap with no locked target does nothing; because the branches are chained, only
                // one of fire, prop use or pause is taken per frame.
                if (m_LockTarget)
                {
                    //show fire effect
                    if (csGameManager.Instance.m_ThisLevelName == "Room1")
                    {
                        m_ShootCount += 1;
                        // The second shot in Room1 hides tutorial entry 1 by zeroing its time to
                        // hide, so m_Tutorials needs at least two entries.
                        if (m_ShootCount == 2)
                        {
                            m_ShootTutorialCheck.m_Tutorials[1].m_TimeToHide = 0;
                        }
                    }
                    // The beam's z scale is the distance from the beam to the hit point, so a hit
                    // 30 units away gives a scale of (0.1, 0.1, 30).
                    m_RayPre.transform.localScale = new Vector3(0.1f, 0.1f, Vector3.Distance(ahit.point, m_RayPre.transform.position));
                    m_RayPre.SetActive(true);
                    // Targets react through an OnRayCast method; DontRequireReceiver avoids an
                    // error when the collider has none.
                    ahit.collider.SendMessage("OnRayCast", SendMessageOptions.DontRequireReceiver);
                    Invoke("DestroyPreRay", 0.1f);
                }
            }
            else if ((csInputBase.Instance.DownSwipe || Input.GetKeyDown(KeyCode.JoystickButton4)) && m_PlayerCanUseHit)
            {
                if (csGameManager.Instance.m_ThisLevelName == "Room1")
                {
                    m_UseHitCount += 1;
                    // The first prop use in Room1 hides tutorial entry 4, and the same count lets
                    // UseHits grant a free HitDoubler when fewer than five hits are held.
                    if (m_UseHitCount == 1)
                    {
                        m_UseHitTutorialCheck.m_Tutorials[4].m_TimeToHide = 0;
                    }
                }
                UseHits();
            }
            else if (csInputBase.Instance.ShortBack || Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                csGameManager.Instance.PauseGame();
            }
        }
        else
        {
            // Outside play, any lock is dropped and the cursor is reset; back then either resumes
            // from pause or leaves the result screen for the main menu.
            if (m_LockTarget)
            {
                csInGameUIManager.Instance.ShowDeselectCursor();
                m_LockTarget = false;
            }
            if (csInputBase.Instance.ShortBack || Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                if (csGameSettings.m_CurrentGameState == GameState.Pause)
                {
                    csGameManager.Instance.ResumeGame();
                }
                else if (csGameSettings.m_CurrentGameState == GameState.GameResult)
                {
                    csGameManager.Instance.ToMainMenu();
                }
            }
        }
    }


    private void AimToTarget()
    {
        aray = new Ray(csGameManager.Instance.m_CenterAnchorT.position, csGameManager.Instance.m_CenterAnchorT.forward);

        // Casts up to 120 units along the camera anchor's forward; only colliders tagged "TapIn"
        // or "Badly" lock, and the cursor is updated every frame either way.
        if (Physics.Raycast(aray, out ahit, 120))
        {
            if (ahit.collider.CompareTag("TapIn") || ahit.collider.CompareTag("Badly"))
            {
                if (!m_LockTarget)
                {
                    m_LockTarget = true;
                }
                csInGameUIManager.Instance.ShowSelectCursor();
            }
            else
            {
                if (m_LockTarget)
                {
                    m_LockTarget = false;
                }
                csInGameUIManager.Instance.ShowDeselectCursor();
            }
        }
        else
        {
            if (m_LockTarget)
            {
                m_LockTarget = false;
            }
            csInGameUIManager.Instance.ShowDeselectCursor();
        }
    }

    void DestroyPreRay()
    {
        m_RayPre.SetActive(false);
    }

    private void FixedUpdate()
    {
        if (csGameSettings.m_CurrentGameState == GameState.Pause) return;

        //按弹道飞行
        if (m_CanMove)
        {
            //移动
            m_ThisT.position += Vector3.forward * m_RealMoveSpeed;

            // Position was just advanced with the previous step's speed, so a speed change
            // computed below takes effect one step later.
            if (m_MovedByCurve)
            {
                // Curve time is (z + OtherDistance) / EndDistance: with EndDistance 1000,
                // OtherDistance 0 and z 250 it is 0.25, giving base speed plus the curve at 0.25.
                // Outside the open range 0 to 1, the curve at 0 is used.
                float curTime = (m_ThisT.position.z + OtherDistance) / EndDistance;
                if (curTime > 0 && curTime < 1)
                {
                    m_RealMoveSpeed = m_BaseMoveSpeed + m_MoveSpeedCurve.Evaluate(curTime);
                }
                else
                {
                    m_RealMoveSpeed = m_BaseMoveSpeed + m_MoveSpeedCurve.Evaluate(0);
                }
            }
            else
            {
                if (m_TutorialSpeedDown)
                {
                    // Lowers speed by 0.01 each step while it is positive, then pins it at 0.
                    if (m_RealMoveSpeed > 0)
                    {
                        m_RealMoveSpeed -= 0.01f;
                    }
                    else
                    {
                        m_RealMoveSpeed = 0;
                    }
                }
                else if (m_TutorialSpeedUp)
                {
                    if (m_RealMoveSpeed < m_TutorialTempSpeed)
                    {
                        m_RealMoveSpeed += 0.01f;
                    }
                    else
                    {
                        // Once the target is reached the flag is cleared, so later steps fall back
                        // to m_BaseMoveSpeed unless speed-down is set.
                        m_TutorialSpeedUp = false;
                        m_RealMoveSpeed = m_TutorialTempSpeed;
                    }
                }
                else
                {
                    m_RealMoveSpeed = m_BaseMoveSpeed;
                }
            }

            // Rolls around z until the remaining angle is used up and can overshoot by up to one
            // step: an angle of 90 at speed 4 takes 23 steps and turns 92 degrees. A negative
            // speed rolls the other way while the count still goes down.
            if (m_PlayerRotated)
            {
                if (m_PlayerNeedRotateAngle > 0)
                {
                    m_ThisT.Rotate(0, 0, m_PlayerRotateSpeed);
                    m_PlayerNeedRotateAngle -= Mathf.Abs(m_PlayerRotateSpeed);
                }
                else
                {
                    m_PlayerRotated = false;
                }
            }

            // HP drains with distance covered: speed 0.2 with m_SpeedConvertHP 100 costs 0.002 HP
            // per step.
            m_TotalHP -= (m_RealMoveSpeed / m_SpeedConvertHP);
            if (!m_IsDead)
            {
                if (m_TotalHP > 0.5f)
                {
                    csInGameUIManager.Instance.m_InGameUIScripts.UpdateHPInfo(m_TotalHP);
                }
                else
                {
                    // HP of 0.5 or less ends the run. The UI shows zero with a lasting Badly buff,
                    // the temporary score is saved, the state becomes GameResult, failure is
                    // reported to analytics under the active scene name, and the layer becomes 2,
                    // Unity's Ignore Raycast layer. Clearing m_CanMove hands control to the
                    // coasting branch below, which opens the result panel.
                    csInGameUIManager.Instance.m_InGameUIScripts.UpdateHPInfo(0);
                    //玩家HP耗尽了比赛就结束了
                    csInGameUIManager.Instance.ShowBuff(BufferType.Badly, -1);
                    csUserData.SetThisLevelScore(csGameManager.Instance.m_ThisLevelName, csUserData.m_ThisLevelTempScore);
                    csInGameAudioManager.Instance.PlayGameOverAudio();
                    csGameSettings.m_CurrentGameState = GameState.GameResult;
                    //GA
                    GAUtils.m_Instance.UnCompleteLevel(SceneManager.GetActiveScene().name);
                    gameObject.layer = 2;
                    m_IsDead = true;
                    m_CanMove = false;
                }

                //刷新进度
                int process = (int)(100 - ((EndDistance - m_ThisT.position.z - ResetFloatAdd) * 100 / EndDistance));
                // Progress is 100 - (EndDistance - z - ResetFloatAdd) * 100 / EndDistance,
                // truncated to an int and clamped to 0..100; with EndDistance 1000, ResetFloatAdd
                // 0 and z 250 it is 100 - 75 = 25.
                if (process < 0) process = 0;
                else if (process >= 100) process = 100;

                csInGameUIManager.Instance.m_InGameUIScripts.UpdateProcessInfo(process);
            }
        }
        else
        {
            // After movement stops the player coasts, losing 0.01 speed per step; once speed is
            // 0.01 or below it halts and opens GameOver if dead, otherwise GameSuccess, guarded by
            // m_ShowResult.
            if (m_RealMoveSpeed > 0.01f)
            {
                m_ThisT.position += Vector3.forward * m_RealMoveSpeed;
                m_RealMoveSpeed -= 0.01f;
            }
            else
            {
                m_RealMoveSpeed = 0;
                if (!m_ShowResult)
                {
                    m_ShowResult = true;
                    if (m_IsDead)
                    {
                        csInGameUIManager.Instance.OpenPanel(UIPanelType.GameOver);
                    }
                    else
                    {
                        csInGameUIManager.Instance.OpenPanel(UIPanelType.GameSuccess);
                    }
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Entering a collider tagged "Badly" counts as a hit.
        if (other.CompareTag("Badly"))
        {
            //受到伤害
            GetHurt();
        }
    }

    public void GetHurt()
    {
        // Hits are ignored during the hurt window. Unless the player is Invincible, each hit costs
        // 2000 score and 40 HP, so HP goes 100, 60, 20, -20; an Invincible hit still plays audio,
        // shakes the player and opens the window. Above 0.5 HP, a two-second buff and SelfRecovery
        // end the window. Otherwise no recovery is scheduled, and FixedUpdate detects the death on
        // its next step.
        if (!m_IsHurt)
        {
            csInGameAudioManager.Instance.PlayBadlyAudio();
            if (!m_PlayerState.Equals(PropState.Invincible))
            {
                //受伤就扣除2000分
                csGameManager.Instance.DecreaseScore(2000);
                m_TotalHP -= 40f;
            }

            if (m_TotalHP > 0.5f)
            {
                csInGameUIManager.Instance.ShowBuff(BufferType.Badly, 2);
                Invoke("SelfRecovery", 2);
            }
            else
            {
                csInGameUIManager.Instance.ShowBuff(BufferType.Badly, -1);
            }
            StartCoroutine(Shaking());
            m_IsHurt = true;
        }
    }

    private void SelfRecovery()
    {
        m_IsHurt = false;
    }

    /// <summary>
    /// Sixteen small rolls around z, 0.05 s of scaled time apart, that add up to zero, so the roll
    /// ends where it began; they stack on any turn in progress.
    /// </summary>
    IEnumerator Shaking()
    {
        m_ThisT.Rotate(0, 0, 1.2f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, -1.2f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, 1.4f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, -1.4f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, 1.2f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, -1.2f);
        yield return new WaitForSeconds(0.05f);

        m_ThisT.Rotate(0, 0, 1.0f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, -1.0f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, -0.8f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, 0.8f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, 0.6f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, -0.6f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, -0.4f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, 0.4f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, 0.2f);
        yield return new WaitForSeconds(0.05f);
        m_ThisT.Rotate(0, 0, -0.2f);
    }

    public void AddHP(int addhp)
    {
        // Capped at 100 but not bounded below, so a negative amount lowers HP.
        m_TotalHP += addhp;
        if (m_TotalHP > 100) m_TotalHP = 100;
        csInGameUIManager.Instance.m_InGameUIScripts.ShowAddHPAnim();
    }

    /// <summary>
    /// Spends the collected hits. Five or more start a prop chosen by tier: 5-9 HitDoubler, 10-14
    /// ScoreDoubler, 15-19 FullLife, 20 or more Invincible. Hits above the tier's floor are banked
    /// at 200 each. The doubling test reads m_PlayerState after it is set, so only the lowest tier
    /// doubles: 7 hits add (7-5)*200*2 = 800, while 12 add (12-10)*200 = 400. With 1-4 hits, each
    /// is banked at 200, doubled while HitDoubler is active; with no hits, an error sound plays.
    /// </summary>
    protected void UseHits()
    {
        if (csUserData.m_ThisLevelTempHit >= 5)
        {
            csInGameAudioManager.Instance.PlayUseHitAudio();
            // A prop that is already running is told to stop so the new one takes over.
            if (m_PlayerState != PropState.None)
            {
                if (csUserData.m_ThisLevelTempHit >= 5)
                {
                    Break = true;
                }
            }

            if (csUserData.m_ThisLevelTempHit >= 5 && csUserData.m_ThisLevelTempHit < 10)
            {
                m_PlayerState = PropState.HitDoubler;
                csInGameUIManager.Instance.m_InGameUIScripts.UpdatePlayerSkillState(1);
                csInGameUIManager.Instance.ShowBuff(BufferType.Greedy, 10);
                csUserData.m_ThisLevelTempScore += (csUserData.m_ThisLevelTempHit - 5) * 200 * (m_PlayerState == PropState.HitDoubler ? 2 : 1);
            }
            else if (csUserData.m_ThisLevelTempHit >= 10 && csUserData.m_ThisLevelTempHit < 15)
            {
                m_PlayerState = PropState.ScoreDoubler;
                csInGameUIManager.Instance.m_InGameUIScripts.UpdatePlayerSkillState(2);
                csInGameUIManager.Instance.ShowBuff(BufferType.Diamond, 10);
                csUserData.m_ThisLevelTempScore += (csUserData.m_ThisLevelTempHit - 10) * 200 * (m_PlayerState == PropState.HitDoubler ? 2 : 1);
            }
            else if (csUserData.m_ThisLevelTempHit >= 15 && csUserData.m_ThisLevelTempHit < 20)
            {
                m_PlayerState = PropState.FullLife;
                csInGameUIManager.Instance.m_InGameUIScripts.UpdatePlayerSkillState(3);
                csInGameUIManager.Instance.ShowBuff(BufferType.Energy, 10);
                csUserData.m_ThisLevelTempScore += (csUserData.m_ThisLevelTempHit - 15) * 200 * (m_PlayerState == PropState.HitDoubler ? 2 : 1);
            }
            else if (csUserData.m_ThisLevelTempHit >= 20)
            {
                m_PlayerState = PropState.Invincible;
                csInGameUIManager.Instance.m_InGameUIScripts.UpdatePlayerSkillState(4);
                csInGameUIManager.Instance.ShowBuff(BufferType.Sheild, 10);
                csUserData.m_ThisLevelTempScore += (csUserData.m_ThisLevelTempHit - 20) * 200 * (m_PlayerState == PropState.HitDoubler ? 2 : 1);
            }
            csUserData.m_ThisLevelTempHit = 0;
            csGameManager.Instance.SetHit(csUserData.m_ThisLevelTempHit);
            StartCoroutine(StartProp(m_PlayerState));
        }
        else if (csGameManager.Instance.m_ThisLevelName == "Room1" && m_UseHitCount == 1)
        {
            // In Room1, the first prop use with fewer than five hits grants HitDoubler without
            // spending any hits.
            csInGameAudioManager.Instance.PlayUseHitAudio();

            m_PlayerState = PropState.HitDoubler;
            csInGameUIManager.Instance.m_InGameUIScripts.UpdatePlayerSkillState(1);
            csInGameUIManager.Instance.ShowBuff(BufferType.Greedy, 10);
            csUserData.m_ThisLevelTempHit = 0;
            csGameManager.Instance.SetHit(csUserData.m_ThisLevelTempHit);
            StartCoroutine(StartProp(m_PlayerState));
        }
        else if (csUserData.m_ThisLevelTempHit > 0 && csUserData.m_ThisLevelTempHit < 5)
        {
            csUserData.m_ThisLevelTempScore += csUserData.m_ThisLevelTempHit * 200 * (m_PlayerState == PropState.HitDoubler ? 2 : 1);
            csUserData.m_ThisLevelTempHit = 0;
            csGameManager.Instance.SetHit(csUserData.m_ThisLevelTempHit);
            csGameManager.Instance.SetScore(csUserData.m_ThisLevelTempScore);

            csInGameAudioManager.Instance.PlayUseHitAudio();
        }
        else
        {
            csInGameAudioManager.Instance.PlayErrorAudio();
        }
    }

    /// <summary>
    /// Waits one physics step, then runs the prop for 10 s of scaled time, feeding Timer / 10 (from
    /// 1 toward 0) to the UI each frame. Unless Break ended it, the skill state returns to 0 and
    /// m_PlayerState to None.
    /// </summary>
    protected IEnumerator StartProp(PropState state)
    {
        yield return new WaitForFixedUpdate();
        float Timer = 0;
        switch (state)
        {
            case PropState.None:
                // None logs an error and goes straight to the reset below.
                Debug.LogError("Start a None Prop State! Bug!");
                break;
            case PropState.HitDoubler:
                Timer = 10;
                while (Timer > 0)
                {
                    if (Break) break;
                    csInGameUIManager.Instance.m_InGameUIScripts.RotateHitCenter();
                    csInGameUIManager.Instance.m_InGameUIScripts.UpdateUseHitProcess(Timer / 10);
                    Timer -= Time.deltaTime;
                    yield return null;
                }
                csInGameUIManager.Instance.m_InGameUIScripts.RotateToHitEnd();
                break;
            case PropState.ScoreDoubler:
                Timer = 10;
                while (Timer > 0)
                {
                    if (Break) break;
                    csInGameUIManager.Instance.m_InGameUIScripts.RotateScoreCenter();
                    csInGameUIManager.Instance.m_InGameUIScripts.UpdateUseHitProcess(Timer / 10);
                    Timer -= Time.deltaTime;
                    yield return null;
                }
                csInGameUIManager.Instance.m_InGameUIScripts.RotateToScoreEnd();
                break;
            case PropState.FullLife:
                Timer = 10;
                while (Timer > 0)
                {
                    if (Break) break;
                    Timer -= Time.deltaTime;
                    csInGameUIManager.Instance.m_InGameUIScripts.UpdateUseHitProcess(Timer / 10);
                    if (m_TotalHP < 100)
                    {
                        // Each frame heals 1.1 times what one physics step drains, capped at 100.
                        m_TotalHP += 1.1f * (m_RealMoveSpeed / m_SpeedConvertHP);
                        if (m_TotalHP > 100)
                        {
                            m_TotalHP = 100;
                        }
                    }
                    else
                    {
                        m_TotalHP = 100;
                    }
                    yield return null;
                }
                break;
            case PropState.Invincible:
                Timer = 10;
                // HP is held at its value when the prop started, undoing any drain each frame; at
                // 100 or more it is pinned to 100.
                float OriReserve = m_TotalHP;
                while (Timer > 0)
                {
                    if (Break) break;
                    Timer -= Time.deltaTime;
                    csInGameUIManager.Instance.m_InGameUIScripts.UpdateUseHitProcess(Timer / 10);
                    if (m_TotalHP < 100)
                    {
                        m_TotalHP = OriReserve;
                    }
                    else
                    {
                        m_TotalHP = 100;
                    }
                    yield return null;
                }
                break;
        }

        // Exiting here leaves m_PlayerState and the UI to the prop that replaced this one.
        if (Break)
        {
            Break = false;
            yield break;
        }
        csInGameUIManager.Instance.m_InGameUIScripts.UpdatePlayerSkillState(0);
        m_PlayerState = PropState.None;
    }
}
