/*
 * Adds two points each time a Player-tagged object stops touching this collider.
 */
using UnityEngine;


// 충돌 체크.

public class StartObjectAddScore : MonoBehaviour {
	

	private void OnCollisionExit ( Collision hitObj ) {
		if ( hitObj.gameObject.tag == "Player" ) {
			UIScoreControl.MyInstance.FuncAddScore ( 2 );
		}
	}

}
