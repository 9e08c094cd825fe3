/*
 * Deactivates every GameObject listed in disableObj when this component starts.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour {

	public GameObject[] disableObj;

	void Start () {
		Disable_Object ();
	}

	public void Disable_Object(){

		foreach (GameObject go in disableObj) {
			go.SetActive(false);
		}
	}
}
