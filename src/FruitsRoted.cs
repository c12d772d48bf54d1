using System;
using UnityEngine;


// 돌면서 점수 조절.

public class FruitsRoted : MonoBehaviour {

	public GameObject bonusParticleSystem;

	public bool isRotedYAxis; // 회전 축 조절 여부 - false : Z축 변경 ( 과일 ) , true : Y축 변경 ( 별 ) .

	private float rotedSpeed;	// 회전 속도

	


	private void OnEnable () {
		
		// Picked on every enable, so a reused item gets a new spin speed.
		rotedSpeed = UnityEngine.Random.Range(1.2f, 1.5f);
	}


	private void Update () {
		if ( isRotedYAxis ) {
			// Degrees per frame, not scaled by time: 1.8 to 2.25 per frame.
			this.gameObject.transform.Rotate ( new Vector3 (0, rotedSpeed * 1.5f, 0) );
		}else {
			this.gameObject.transform.Rotate ( new Vector3 (0, 0, rotedSpeed * 1.5f) );
		}
	}

	private void OnTriggerEnter ( Collider hitObj) {	// 충돌 시
		if ( hitObj.gameObject.tag == "Player") {
			SoundManager.MyInstance.FuncBonusSound();
			UIScoreControl.MyInstance.FuncAddScore ( 5 );
			Instantiate (bonusParticleSystem, transform.position, bonusParticleSystem.transform.rotation);
			// The item is hidden, not destroyed; the tile reset may switch it on again when the
			// tile is reused.
			this.gameObject.SetActive ( false );
		}
	}
	
}
