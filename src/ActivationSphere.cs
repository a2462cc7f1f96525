/*
 * Forwards the player's arrival at this trigger to the linked soldier's Activate.
 */
using UnityEngine;

public class ActivationSphere : MonoBehaviour {
	public NaziSoldier nazi;
	public void PlayerMovesOver() {
		nazi.Activate();
	}
}
