using UnityEngine;
using UnityEngine.VR;

public class OculusManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Logs the detected VR device model once at startup.
		Debug.Log(VRDevice.model);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
