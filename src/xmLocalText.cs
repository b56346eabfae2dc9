/*
 * Each time it is enabled, sets the Text to the localized string for id.
 */
using UnityEngine;
using UnityEngine.UI;

public class xmLocalText : MonoBehaviour {

	public string id;
	private Text label;
	
	void Awake ()
	{
		label = GetComponent<Text>();
	}
	void OnEnable()
	{
		label.text = xmLocalizationManager.Instance.GetTextNameById(id);
	}
}
