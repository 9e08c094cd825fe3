/*
 * Remembers the last usable pickup the trigger entered and shows a pickup button for it.
 * SelectWeapon calls PickUpItem on each pickup component that object has, then hides the button.
 */
using UnityEngine;

public class DetectPickup : MonoBehaviour {

	public GameObject pickUpButton;
	PlayerWeapons playerWeapon;
	GameObject pickup;

	void Start () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Usable")) {

			if (other.GetComponent<WeaponPickup> () || other.GetComponent<HealthPickup> () || other.GetComponent<AmmoPickup> ()) {

				// Only objects with one of the three pickup components are stored and show the button.
				pickup = other.gameObject;
				pickUpButton.SetActive (true);
			}
		}
	}
	/// <summary>
	/// Leaving any Usable collider hides the button, but the stored pickup is kept.
	/// </summary>
	void OnTriggerExit(Collider other){
		if (other.CompareTag ("Usable")) {

			pickUpButton.SetActive (false);
		}
	}

	public void SelectWeapon()
	{
		// pickup is only set in OnTriggerEnter, so a qualifying pickup must have been entered
		// first.
		if (pickup.GetComponent<WeaponPickup> ()) {
			pickup.GetComponent<WeaponPickup> ().PickUpItem ();
		}
		if (pickup.GetComponent<HealthPickup> ()) {
			// Only the health pickup receives this detector's GameObject.
			pickup.GetComponent<HealthPickup> ().PickUpItem (this.gameObject);
		}
		if (pickup.GetComponent<AmmoPickup> ()) {
			pickup.GetComponent<AmmoPickup> ().PickUpItem ();
		}

		pickUpButton.SetActive (false);
	}
}
