/*
 * Pause overlay that opens and closes by tweening its background fill over 0.5 s, with each button
 * wired to a csGameManager action. m_OpenState stays 0 during either tween, which blocks
 * overlapping calls: Show acts only when the panel is closed, and Hide only when it is fully open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 暂停画面的UI控制
/// </summary>
public class csPanelPause : csUIPanelBase
{
    /// <summary>
    /// 暂停背景
    /// </summary>
    public Image m_Background;
    /// <summary>
    /// 继续按钮
    /// </summary>
    public Button m_ContinueBtn;
    /// <summary>
    /// 重新开始按钮
    /// </summary>
    public Button m_RestartBtn;
    /// <summary>
    /// 返回菜单按钮
    /// </summary>
    public Button m_MenuBtn;

    /// <summary>
    /// 引用初始化
    /// </summary>
    protected override void InitRef()
    {
        base.InitRef();

        // csGameManager.Instance must already exist when this panel wakes, or the wiring throws a
        // NullReferenceException.
        m_ContinueBtn.onClick.AddListener(csGameManager.Instance.ResumeGame);
        m_RestartBtn.onClick.AddListener(csGameManager.Instance.RestartGame);
        m_MenuBtn.onClick.AddListener(csGameManager.Instance.ToMainMenu);
    }

    public override void Show()
    {
        if (m_OpenState == -1)
        {
            csInGameAudioManager.Instance.PlayInGameUIAudio();
            m_OpenState = 0;
            m_Body.SetActive(true);
            m_Background.DOFillAmount(1, 0.5f).OnComplete(() => { m_OpenState = 1; });
        }
    }

    public override void Hide(TweenCallback callback)
    {
        if (m_OpenState == 1)
        {
            csInGameAudioManager.Instance.PlayInGameUIAudio();
            m_OpenState = 0;
            // The game state returns to InGame only after the close tween ends, and before the
            // caller's callback runs.
            m_Background.DOFillAmount(0, 0.5f).OnComplete(() => {
                m_Body.SetActive(false);
                m_OpenState = -1;
                csGameSettings.m_CurrentGameState = GameState.InGame;
                if (callback != null)
                {
                    callback();
                }
            });
        }
    }
}
