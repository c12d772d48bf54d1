/*
 * After updates each frame, moves to the player's X at a fixed height of 0.05 and six units ahead
 * in Z.
 */
using UnityEngine;


// 플레이어 따라 다님.

public class FollowPlayer : MonoBehaviour {
	public GameObject player;


	private void Start () {

	}
	

	private void LateUpdate () {
		this.gameObject.transform.position = new Vector3 ( player.transform.position.x ,
															0.05f ,
															player.transform.position.z + 6 );
	}

}
