/*
 * When the Camera-tagged collider enters, destroys ThisRoom and activates NextRoom unless Last is
 * set or NextRoom is missing.
 */
using UnityEngine;

public class DestroyRoom : MonoBehaviour {

	public GameObject ThisRoom;
	public GameObject NextRoom;
	public bool Last;
	void OnTriggerEnter (Collider other)
	{
		if(other.CompareTag("Camera"))
		{
			Destroy(ThisRoom);
			if(!Last && NextRoom != null)
			{
				NextRoom.SetActive(true);
			}
		}
		
	}
}
