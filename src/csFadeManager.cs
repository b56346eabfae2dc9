/*
 * Fades a black sprite in and out to cover scene changes. m_FadeState makes the calls alternate:
 * FadeIn acts only from state -1 and FadeOut only from state 1, so an out-of-turn call does
 * nothing and its callback never runs. m_IsLoading is set when a fade-out starts and cleared only
 * when the next fade-in finishes.
 */
using UnityEngine;
using DG.Tweening;

public class csFadeManager : MonoBehaviour
{
	public static csFadeManager Instance;

	private SpriteRenderer m_FadeImg;
	private int m_FadeState = -1;    // -1 : nothing  0 : fading  1 : fade Over


	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		m_FadeImg = GetComponent<SpriteRenderer>();
	}


	public void FadeIn(float time, TweenCallback callback)
	{
		if (m_FadeState == -1)
		{
			m_FadeState = 0;
			m_FadeImg.color = new Color(0, 0, 0, 1);
			m_FadeImg.DOFade(0, time).OnComplete(() =>
				{
					m_FadeState = 1;
					csGameSettings.m_IsLoading = false;
					if (callback != null)
					{
						callback();
					}
				});
		}
	}


	public void FadeOut(float time, TweenCallback callback)
	{
		if (m_FadeState == 1)
		{
			csGameSettings.m_IsLoading = true;
			m_FadeState = 0;
			m_FadeImg.color = new Color(0, 0, 0, 0);
			m_FadeImg.DOFade(1, time).OnComplete(() =>
				{
					m_FadeState = -1;
					if(callback!=null)
						{
							callback();
						}
				});
		}
	}
}
