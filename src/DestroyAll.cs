/*
 * Destroys this object once it is more than Distance behind the Player object along z, checking
 * every two seconds.
 */
using UnityEngine;
using System.Collections;

public class DestroyAll : MonoBehaviour {

	public GameObject Cam_Object;

	public float Distance;
	int Searching;
	void Awake ()
	{
		if(Cam_Object == null)
		{
			Cam_Object = GameObject.Find("Player");
		}
		
	}
	IEnumerator Search()
	{
		yield return new WaitForSeconds(2f);
		if(this.gameObject.transform.position.z < Cam_Object.transform.position.z - Distance)
		{
			Destroy(this.gameObject);
		}
		else
		{
			// Clearing the flag lets Update start the next check.
			Searching = 0;
		}
	}
	void Update()
	{
		if(Searching == 0)
		{
			Searching = 1;
			StartCoroutine(Search());
		}
	}
}
