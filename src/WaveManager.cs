/*
 * On start, stacks each Waves entry three units apart vertically and activates them one by one,
 * 0.1 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class WaveManager : MonoBehaviour {

	public GameObject[] Waves;
	// Use this for initialization
	IEnumerator Start ()
	{
		for(int i = 0; i < Waves.Length; i++)
		{
			Waves[i].transform.localPosition = new Vector3(0, 3*i ,0);
			Waves[i].SetActive(true);
			yield return new WaitForSeconds(0.1f);
		}
	}
}
