/*
 * Spawns a bullet at attackPoint and moves it toward a target each frame, after freezing the
 * target and hiding the level GUI. startBulletCam sets the target and the moving flag that Update
 * reads. Update stops once the bullet object is gone. endBulletAction shows the GUI again.
 */
using UnityEngine;

public class BulletCamShot : MonoBehaviour {
	public Transform attackPoint;
	public GameObject bullet;
	public float speed = 5;
	private GameObject bulletObj;
	private bool moving;
	private Transform target;

	void Start(){
	}

	public void startBulletCam(Transform target, AI AIComponent){
		this.target = target;
		GetComponent<LevelManager>().hideGUI();
		stopMotionOfTarget (AIComponent);
		bulletObj = Instantiate (bullet, attackPoint.transform.position, attackPoint.transform.rotation);
		if (bulletObj) {
			moving = true;
		}
	}

	void Update(){
		if (moving) {
			if (bulletObj) {
				// MoveTowards never overshoots: at speed 5 and a 0.02 s frame the bullet advances
				// at most 0.1 units toward the target.
				bulletObj.transform.position = Vector3.MoveTowards (bulletObj.transform.position, target.transform.position, speed * Time.deltaTime);
			} else {
				moving = false;
			}
		}
	}

	private void stopMotionOfTarget(AI AIComponent){
		AIComponent.walkSpeed = 0.0f;
		AIComponent.objectWithAnims.GetComponent<Animation>().enabled = false;
		AIComponent.objectWithAnims.transform.parent.GetComponent<EvadeAI> ().enabled = false;
		AIComponent.agent.isStopped = true;
		AIComponent.agent.enabled = false;
	}

	public void endBulletAction(){
		GetComponent<LevelManager> ().showGUI ();
	}
}
