/*
 * Shows in-game buff icons and the hover cursor dot. Only one buff icon is visible at a time:
 * ShowBuff hides the previous icon and cancels its pending hide timer, then enables the new icon.
 * For a positive wait it also starts a coroutine that hides the icon later. The pointer handlers
 * toggle the cursor dot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csInGameUIManager : csUIManagerBase
{
	public static csInGameUIManager Instance;
	

	public SpriteRenderer m_SkillDiamondBuff;
	public SpriteRenderer m_SkillGreedyBuff;
	public SpriteRenderer m_SkillEnergyBuff;
	public SpriteRenderer m_SkillSheildBuff;

	public SpriteRenderer m_BadlyBuff;
	public SpriteRenderer m_BlueBuff;

	public csPanelInGame m_InGameUIScripts;

	/// <summary>
	/// The icon currently shown; HideBuff reads it again when its wait ends.
	/// </summary>
	private SpriteRenderer m_CurrentBuff;
	private Coroutine m_WaitToHideBuff;

	public SpriteRenderer m_CursorRedPoint;


	protected override void InitRef()
	{
		base.InitRef();
		// The first instance created keeps Instance, and later ones do not replace it.
		if (Instance == null)
		{
			Instance = this;
		}
	}


	/// <summary>
	/// just set waittime equal 0 to wait for hide function
	/// </summary>
	public void ShowBuff(BufferType type, float waittime)
	{
		if (m_CurrentBuff != null)
		{
			m_CurrentBuff.enabled = false;
			// Stopping the old timer keeps it from hiding the icon that is about to be shown.
			if (m_WaitToHideBuff != null)
			{
				StopCoroutine(m_WaitToHideBuff);
			}
		}

		switch (type)
		{
			case BufferType.Badly:
				m_CurrentBuff = m_BadlyBuff;
				break;
			case BufferType.Blue:
				m_CurrentBuff = m_BlueBuff;
				break;
			case BufferType.Diamond:
				m_CurrentBuff = m_SkillDiamondBuff;
				break;
			case BufferType.Energy:
				m_CurrentBuff = m_SkillEnergyBuff;
				break;
			case BufferType.Greedy:
				m_CurrentBuff = m_SkillGreedyBuff;
				break;
			case BufferType.Sheild:
				m_CurrentBuff = m_SkillSheildBuff;
				break;
		}
		m_CurrentBuff.enabled = true;

		if (waittime > 0)
		{
			m_WaitToHideBuff = StartCoroutine(HideBuff(waittime));
		}
	}

	private IEnumerator HideBuff(float waittime)
	{
		yield return new WaitForSeconds(waittime);
		// A later ShowBuff stops this wait, so the icon hidden is the one it was started for.
		m_CurrentBuff.enabled = false;
	}


	public void ShowSelectCursor()
	{
		// Unity's object check skips the dot when no renderer is assigned.
		if (m_CursorRedPoint&&!m_CursorRedPoint.enabled)
		{
			m_CursorRedPoint.enabled = true;
		}
	}

	public void ShowDeselectCursor()
	{
		if (m_CursorRedPoint&&m_CursorRedPoint.enabled)
		{
			m_CursorRedPoint.enabled = false;
		}
	}
}
