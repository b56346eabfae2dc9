/*
 * Game-over panel whose restart and menu buttons call the game manager; it opens and closes by
 * tweening the background fill. m_OpenState is -1 when closed, 0 while animating and 1 when open.
 * Show acts only when closed and Hide only when open, so overlapping calls are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class csPanelGameOver : csUIPanelBase
{
	public Image m_Background;
	public Button m_RestartBtn;
	public Button m_MenuBtn;

	protected override void InitRef()
	{
		base.InitRef();
		// csGameManager.Instance must already exist when InitRef runs, since its methods are bound
		// here.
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
			m_Background.DOFillAmount(1, 0.5f).OnComplete(()=>
					{m_OpenState = 1 ;});
		}
	}


	public override void Hide(TweenCallback callback)
	{
		if (m_OpenState == 1)
		{
			csInGameAudioManager.Instance.PlayInGameUIAudio();
			m_OpenState = 0;
			m_Background.DOFillAmount(0, 0.5f).OnComplete(() =>
				{
					m_Body.SetActive(false);
					m_OpenState = -1 ;
					if (callback != null)
					{
						callback();
					}
				});
		}
	}
}
