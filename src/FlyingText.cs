/*
 * Floating text that stays hidden until StartFlyText detaches it, zeroes its rotation and shows
 * it; over one second it rises 10 units per second and fades toward transparent white, then
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class FlyingText : MonoBehaviour {

	public TextMesh m_TMesh;
	// Use this for initialization
	void Awake () {
		this.gameObject.SetActive(false);
		m_TMesh = this.GetComponent<TextMesh>();
	}
	public void StartFlyText ()
	{
		this.transform.SetParent(null);
		this.transform.eulerAngles = Vector3.zero;
		this.gameObject.SetActive(true);
		StartCoroutine(StartFly());
	}

	IEnumerator StartFly()
	{
		float Timer = 1;
		Color oriColor = m_TMesh.color;
		while(Timer > 0)
		{
			Timer -= Time.deltaTime;
			this.transform.position += new Vector3(0,Time.deltaTime * 10, 0);
			m_TMesh.color = Color.Lerp(new Color(1,1,1,0),oriColor,Timer);
			yield return null;
		}
		
		Destroy(this.gameObject);
	}
}
