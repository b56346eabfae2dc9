/*
 * While the main menu is active, hovering a button records its object name as the current main
 * menu button and shows the centre cursor dot. Leaving the button clears the name and hides the
 * dot. In other game states, hovering toggles the in-game cursor instead. The main menu's tap
 * handling acts on whatever name is recorded here.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class csButtonEventHandle : MonoBehaviour, IEventSystemHandler,IPointerEnterHandler,IPointerExitHandler
{
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (csGameSettings.m_CurrentGameState == GameState.MainMenu)
		{
			csGameSettings.m_CurrentMainMenuBtnName = gameObject.name;
			if (csMainMenuManager.Instance != null)
			{
				csMainMenuManager.Instance.ShowCursorCenterPoint();
			}
		}
		else if (csInGameUIManager.Instance != null)
		{
			csInGameUIManager.Instance.ShowSelectCursor();
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (csGameSettings.m_CurrentGameState == GameState.MainMenu)
		{
			csGameSettings.m_CurrentMainMenuBtnName = string.Empty;
			if (csMainMenuManager.Instance != null)
			{
				csMainMenuManager.Instance.HideCursorCenterPoint();
			}
		}
		else if (csInGameUIManager.Instance != null)
		{
			csInGameUIManager.Instance.ShowDeselectCursor();
		}
	}
}
