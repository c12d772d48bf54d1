/*
 * After all Update calls each frame, snaps this object to the player's exact position, with no
 * offset or smoothing.
 */
using UnityEngine;


// 카메라 이동.

public class CameraMovement : MonoBehaviour {
	public GameObject player;


	private void Start () {

	}
	

	private void LateUpdate () {
		this.gameObject.transform.position = new Vector3 (player.transform.position.x,
														player.transform.position.y,
														player.transform.position.z);
	}

}
