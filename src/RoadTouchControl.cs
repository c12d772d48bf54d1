using System;
using UnityEngine;


// 땅 움직임.

public class RoadTouchControl : MonoBehaviour {

	private Vector3 currentPosition;		// 현재 포지션.
    private Vector3 worldPosition;
	private Vector3 tileScreenPosition;
	private float pointerOffsetX;

	private int randomNumberSelect;			// 오브젝트 생 비율 조절 .
	private int fruitsNumberChoose;			// 과일 소환 비율 조절.

	private Vector3 ObstaclePosition;		// 장애물 || 과일 위치 저장.
	private float ObstaclePositionX;		// 장애물 X축 값 저장.
	private float ObstaclePositionY;		// 장애물 Y축 값 저장.
	private float ObstaclePositionZ;		// 장애물 Z축 값 저장.
	private float tempFloatNumber;			// 임시 Float 변수 선언.

	private int score;						// 점수 표시 변수.
	private int maxRangeLimit;				// 배치 할 수 있는 장애물 값 

	

	/// <summary>
	/// Stores the screen-space X gap between the pointer and the tile, so a drag keeps that gap
	/// instead of snapping the tile's centre to the pointer.
	/// </summary>
	private void OnMouseDown () {
		tileScreenPosition = Camera.main.WorldToScreenPoint ( transform.position );
		pointerOffsetX = Input.mousePosition.x - tileScreenPosition.x;
	}


	private void OnMouseDrag () {
		// Reuses the tile's screen depth from the press, so the converted point lies at the tile's
		// distance from the camera.
		currentPosition = new Vector3 ( Input.mousePosition.x - pointerOffsetX , tileScreenPosition.y , tileScreenPosition.z );
		worldPosition = Camera.main.ScreenToWorldPoint ( currentPosition );
        // Only X follows the pointer; Z keeps the tile in its row and Y stays at ground level.
        worldPosition.z = transform.position.z;
        worldPosition.y = 0;
		transform.position = worldPosition;		// 땅이 마우스 움직임에 맞추에 드래그 되게 함.
	}


	/// <summary>
	/// Leaving a tile scores 2 points and lays one new tile ahead, so the path grows by one tile
	/// for each tile passed.
	/// </summary>
	private void OnTriggerExit ( Collider hitObj ) {		// 플레이어가 나갈 경우만 체크 .
		if ( hitObj.gameObject.tag == "Player") {
			UIScoreControl.MyInstance.FuncAddScore ( 2 );
			LandControll.MyInstance.FuncGenerateLand ();	// 새로운 땅 생성 .
			// The tile stays under the player for 2 more seconds before it is hidden and pooled.
			Invoke ( "FuncObjectReset" , 2f );	// 나온 땅에서 2초후 리셋 실행
		}
	}

	/// <summary>
	/// Returns this tile to the pool and re-rolls its contents for the next use.
	/// </summary>
	private void FuncObjectReset () {	// 새로운 땅과 장애물, 과일 등을 생성해내고 2초후 기존 땅을 다시 스택에 집어 넣는 기능.


		LandControll.MyInstance.LandStack.Push ( gameObject );	// 스택에 집어넣기 .
		// Clears all eleven children (effects 0–3, obstacle 4, fruits 5–10) before new ones are
		// picked; the prefab must have at least eleven children.
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 0 ).gameObject.SetActive ( false );
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 1 ).gameObject.SetActive ( false );
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 2 ).gameObject.SetActive ( false );
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 3 ).gameObject.SetActive ( false );
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 4 ).gameObject.SetActive ( false );	//  장애물 
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 5 ).gameObject.SetActive ( false );
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 6 ).gameObject.SetActive ( false );
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 7 ).gameObject.SetActive ( false );
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 8 ).gameObject.SetActive ( false );
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 9 ).gameObject.SetActive ( false );
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 10 ).gameObject.SetActive ( false );
		


		// Picks one of the four disappearance effects, index 0 to 3.
		randomNumberSelect = UnityEngine.Random.Range (0, 4);	// 땅 소멸 이팩트 조절.
		LandControll.MyInstance.LandStack.Peek().transform.GetChild ( randomNumberSelect ).gameObject.SetActive ( true );

		// A higher score widens the roll range and raises the obstacle share. A roll of 3 or more
		// gives an obstacle, 2 gives a fruit, and below 2 leaves the tile empty. For a score of
		// 0–10 the roll is 0–3, so an obstacle comes 1 time in 4. Above 40 the roll is 0–7, so an
		// obstacle comes 5 times in 8 and a fruit 1 time in 8.
		score = UIScoreControl.MyInstance.FuncGetScore ();	// 점수가 올라가면 장애물 등장 확률을 올림
		// The tests are strictly greater-than, so a score of exactly 10 still uses the lowest
		// range.
		if ( score > 40 ) {
			maxRangeLimit = 8;
		}else if ( score > 30 ) {
			maxRangeLimit = 7;
		}else if ( score > 20 ) {
			maxRangeLimit = 6;
		}else if ( score > 10 ) {
			maxRangeLimit = 5;
		}else {
			maxRangeLimit = 4;
		}

		randomNumberSelect = UnityEngine.Random.Range (0, maxRangeLimit);
		if ( randomNumberSelect >= 3 ) {
			LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 4 ).gameObject.SetActive ( true );
			// The obstacle is set 0.05 to 0.2 units either way in X and up to 0.2 in Z from its place in
			// the prefab, a tighter X range than at creation.
			tempFloatNumber = UnityEngine.Random.Range (0.05f, 0.2f);
			randomNumberSelect = UnityEngine.Random.Range (0, 2);
			if ( randomNumberSelect == 1) {
				tempFloatNumber = -tempFloatNumber;
			}
			ObstaclePositionX = LandControll.MyInstance.land.transform.GetChild ( 4 ).localPosition.x + tempFloatNumber;	// 장애물 소환 범위 지정.
			ObstaclePositionY = LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 4 ).gameObject.transform.localPosition.y;
			tempFloatNumber = UnityEngine.Random.Range (0f, 0.2f);
			randomNumberSelect = UnityEngine.Random.Range (0, 2);
			if ( randomNumberSelect == 1) {
				tempFloatNumber = -tempFloatNumber;
			}

			ObstaclePositionZ = LandControll.MyInstance.land.transform.GetChild ( 4 ).localPosition.z + tempFloatNumber;
			ObstaclePosition = new Vector3 ( ObstaclePositionX, ObstaclePositionY, ObstaclePositionZ );
			LandControll.MyInstance.LandStack.Peek().transform.GetChild ( 4 ).gameObject.transform.localPosition = ObstaclePosition;	// 장애물 소환.

		}else if ( randomNumberSelect == 2 || randomNumberSelect == 3 ) {	// 과일 소환.
			// The upper bound is exclusive, so this picks one of children 5 to 10.
			fruitsNumberChoose = UnityEngine.Random.Range (5, 11);
			LandControll.MyInstance.LandStack.Peek().transform.GetChild ( fruitsNumberChoose ).gameObject.SetActive ( true );
			tempFloatNumber = UnityEngine.Random.Range (0.05f, 0.2f);
			randomNumberSelect = UnityEngine.Random.Range (0, 2);
			if ( randomNumberSelect == 1) {
				tempFloatNumber = -tempFloatNumber;
			}
			ObstaclePositionX = LandControll.MyInstance.land.transform.GetChild ( fruitsNumberChoose ).localPosition.x + tempFloatNumber;	// 과일 소환 범위 지정.
			ObstaclePositionY = LandControll.MyInstance.LandStack.Peek().transform.GetChild ( fruitsNumberChoose ).gameObject.transform.localPosition.y;
			tempFloatNumber = UnityEngine.Random.Range (0f, 0.2f);
			randomNumberSelect = UnityEngine.Random.Range (0, 2);
			if ( randomNumberSelect == 1) {
				tempFloatNumber = -tempFloatNumber;
			}
			ObstaclePositionZ = LandControll.MyInstance.land.transform.GetChild ( fruitsNumberChoose ).localPosition.z + tempFloatNumber;
			ObstaclePosition = new Vector3 ( ObstaclePositionX, ObstaclePositionY, ObstaclePositionZ );
			LandControll.MyInstance.LandStack.Peek().transform.GetChild ( fruitsNumberChoose ).gameObject.transform.localPosition = ObstaclePosition;	// 과일 소환.
		}

		// The tile stays hidden in the pool until FuncGenerateLand pops and activates it.
		LandControll.MyInstance.LandStack.Peek().SetActive ( false );
	} 
}
