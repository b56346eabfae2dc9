/*
 * Each time it is enabled, sets the TextMesh to the localized string for id, empty if id is
 * unknown.
 */
using UnityEngine;

public class xmLocalTextMesh : MonoBehaviour {

	public string id;
	private TextMesh label;
	// Use this for initialization
	void Awake ()
	{
		label = GetComponent<TextMesh>();
	}
	
	void OnEnable()
	{
		label.text = xmLocalizationManager.Instance.GetTextNameById(id);
	}
}
