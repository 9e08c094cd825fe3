using UnityEngine;

public class BulletDestroy : MonoBehaviour {

	void Start () {
	}

	/// <summary>
	/// Only a Head-tagged hit destroys the bullet; Wood hits leave it alive.
	/// </summary>
	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "Head") {
			GameObject camera = other.gameObject;
			if (camera.GetComponent<LocationDamage>()) {

			}
			Destroy (gameObject);
		}
		if (other.gameObject.tag == "Wood") {
			GameObject wall = other.gameObject;
			Debug.Log ("kljsla;dkfj");
		}
	}

}
