/*
 * While the player stays in this trigger, only places[placeId] is active and the others are
 * hidden; any collider leaving hides them all.
 */
using UnityEngine;

public class NoLimitLevel : MonoBehaviour {
	public GameObject[] places;
	public int placeId;

	private void OnTriggerStay (Collider other) {
		if (other.CompareTag ("Player")) {
			for (int i = 0; i < places.Length; i++) {
				if (i == placeId) {
					places [placeId].SetActive (true);
				} else {
					places [i].SetActive (false);
				}
			}
		}
	}
	private void OnTriggerExit (Collider other) {
		for (int i = 0; i < places.Length; i++) {
			places [i].SetActive (false);
		}
	}
}
