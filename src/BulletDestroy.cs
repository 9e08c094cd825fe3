/*
 * Destroys the bullet when it hits an object tagged Head; a Wood hit only logs a message.
 */
using UnityEngine;

public class BulletDestroy : MonoBehaviour {

	void Start () {
	}

	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "Head") {
			if (other.gameObject.GetComponent<LocationDamage>()) {

			}
			Destroy (gameObject);
		}
		if (other.gameObject.tag == "Wood") {
			Debug.Log ("kljsla;dkfj");
		}
	}

}
