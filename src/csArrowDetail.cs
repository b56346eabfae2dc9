/*
 * Pressing this arrow asks the main menu to change chapter, with m_IsLeft choosing the direction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class csArrowDetail : MonoBehaviour,IPointerDownHandler
{
	public bool m_IsLeft;


	public void OnPointerDown(PointerEventData eventData)
	{
		csMainMenuManager.Instance.ChangeChapter(m_IsLeft);
	}
}
