/*
 * On start, logs as an error the name of the button's left navigation neighbor, if any.
 */
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Selectable left = GetComponent<Button>().FindSelectableOnLeft();
		if (left != null)
		{
			Debug.LogError(left.name);
		}
	}
}
