/*
 * A one-shot trigger that makes the linked soldier greet the player, then disables itself.
 */
using UnityEngine;

public class GreetingsSphere : MonoBehaviour {
	public NaziSoldier nazi;

	void Start () {
	
	}

	public void PlayerMovesOver () {
		if (!nazi.hasGreeted) {
			nazi.PlayGreeting();
		}
		gameObject.SetActive(false);
	}

	void Update () {
	
	}
}
