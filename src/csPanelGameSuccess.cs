/*
 * Success panel that opens and closes like the game-over panel, with Next and Menu buttons calling
 * the game manager. Once the background fill finishes, it shows the level's rating.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class csPanelGameSuccess : csUIPanelBase
{
	public Image m_Background;
	public Button m_NextBtn;
	public Button m_MenuBtn;
	public Image m_RatingImg;
	public Sprite[] m_RatingSprite;


	protected override void InitRef()
	{
		base.InitRef();
		m_NextBtn.onClick.AddListener(csGameManager.Instance.ToNextLevel);
		m_MenuBtn.onClick.AddListener(csGameManager.Instance.ToMainMenu);
	}


	public override void Show()
	{
		if (m_OpenState == -1)
		{
			csInGameAudioManager.Instance.PlayInGameUIAudio();
			m_OpenState = 0;
			m_Body.SetActive(true);
			m_Background.DOFillAmount(1, 0.5f).OnComplete(() =>
					{
						m_OpenState = 1;
						// The rating value indexes m_RatingSprite directly, so the array needs an
						// entry for every rating the level can receive.
						m_RatingImg.sprite = m_RatingSprite[csUserData.m_ThisLevelTempRating];
						m_RatingImg.DOFillAmount(1, 0.1f);
					});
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
				// The body is deactivated and the state reset to closed before the callback runs,
				// so the callback can open the panel again.
				m_Body.SetActive(false);
				m_OpenState = -1 ;
				if(callback != null)
				{
					callback();
				}
			});
		}
	}
}
