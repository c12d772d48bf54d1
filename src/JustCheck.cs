/*
 * Pressing A freezes game time by setting timeScale to zero, and S restores normal speed.
 */
using UnityEngine;


public class JustCheck : MonoBehaviour {	
	private void Start () {
		

	}
	

	private void Update () {
		if( Input.GetKeyDown( KeyCode.A)) {
			 Time.timeScale = 0f;
		}
		if( Input.GetKeyDown( KeyCode.S)) {
			 Time.timeScale = 1f;
		}
	}

}
