/*
 * On awake, picks the Chinese or English sprite for the Image by the localization manager's
 * current language; any other language gets English.
 */
using UnityEngine;
using UnityEngine.UI;

public class xmLocalImage : MonoBehaviour {

	public Sprite m_ENSprite;
	public Sprite m_ZHSprite;
	private Image m_Image;
	
	void Awake ()
	{
		m_Image = GetComponent<Image>();
		switch (xmLocalizationManager.Instance.m_CurrentLanguage)
		{
		case LanguageType.Chinese:
			m_Image.sprite = m_ZHSprite;
			break;
		case LanguageType.English:
			m_Image.sprite = m_ENSprite;
			break;
		default:
			m_Image.sprite = m_ENSprite;
			break;
		}
	}
}
