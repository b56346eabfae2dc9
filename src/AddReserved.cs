/*
 * When the object starts, passes ThisAdd once to the player's AddHP on the game manager.
 */
using UnityEngine;

public class AddReserved : MonoBehaviour {

    public int ThisAdd;

	void Start () {
        csGameManager.Instance.m_Player.AddHP(ThisAdd);
	}
}
