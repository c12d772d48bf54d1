/*
 * Lays out a track of pooled land tiles along Z, with two dal objects placed beside each one.
 * Start places initialLandGenerate tiles. FuncGenerateLand pops a tile, creating one if the stack
 * is empty, puts it one unit further along Z at a random X, and then places two dal objects around
 * it. RoadTouchControl and DalReSet push used objects back through LandStack and DalStack, so
 * these stacks are shared pools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


// 땅 생성.

public class LandControll : MonoBehaviour {
	public static LandControll MyInstance;
	
	private Stack<GameObject> landStack = new Stack<GameObject> ();	// 땅 재사용.
	public Stack<GameObject> LandStack { get { return landStack; } set { landStack = value; } }	// landSTack을 다른 스크립트에서 사용가능.

	private Stack<GameObject> dalStack = new Stack<GameObject>();	// Tree 재사용.
	public Stack<GameObject> DalStack { get { return dalStack; } set { dalStack = value; } }	// dalStack을 다른 스크립트에서 사용가능.

	[Header("Prefab GameObject")]
	public GameObject land;
	public GameObject dal;

	[Header("Value")]
	public int initialLandGenerate;	// 초기 땅의 수 조절.

	private GameObject dalGameObj;
	private GameObject targetGameObject;
	private Vector3 ObstaclePosition;
	
	private int randomNumberSelect;	// 오브젝트 생 비율 조절 .

	private int fruitsNumberChoose;	// 과일 소환 비율 조절.

	private int index;	// 초기 땅 생성에 사용됨.

	private float xPosition, zPosition;	// 다음에 나타날 땅 값 설정에 사용됨.
	private float ObstaclePositionX;	// 장애물 X축 값 저장.
	private float ObstaclePositionY;	// 장애물 Y축 값 저장.
	private float ObstaclePositionZ;	// 장애물 Z축 값 저장.
	private float tempFloatNumber;		// 임시 Float 변수 선언.
	private float dalXPosition;		// 달 나타날 위치 설정에 사용됨.
	private float dalZPosition;		// 달 나타날 위치 설정에 사용됨.
	private float randomValue;		// 장애물 일정 범위 안쪽에 소환을 위해 사용됨.

	

	private void Awake () {
		if (MyInstance == null) {
	 		MyInstance = this;
	 	}
	}


	private void Start () {
		zPosition = 0f;

		// Because zPosition starts at 0, five initial tiles land at Z = 1 through 5.
		for ( index = 0; index < initialLandGenerate; index++) {
			FuncGenerateLand ();
		}
	}

	

	public void FuncGenerateLand () {
		if ( landStack.Count == 0 ) {
			FuncCreateLand ();
		}

		// FuncGenerateDal pops two objects, so two more are made whenever fewer than three are
		// pooled; starting from zero, this gives exactly the two it needs.
		if ( dalStack.Count < 3  ) {
			FuncCreateDal();
			FuncCreateDal();
		}

		targetGameObject = landStack.Pop ();
		targetGameObject.SetActive ( true );

		// For example, after three tiles zPosition is 3, so the fourth tile goes to Z = 4 at an X
		// from -1.5 to 1.5.
		zPosition += 1;	
		xPosition = UnityEngine.Random.Range (-1.5f, 1.5f);
		targetGameObject.transform.position = new Vector3 ( xPosition, 0, zPosition );


		FuncGenerateDal( xPosition, zPosition);	// 나무 재배치.
	}

	private void FuncGenerateDal (float xPosition, float zPosition) {
		 
		dalGameObj = dalStack.Pop ();
		dalGameObj.SetActive(true);
 		// The first dal goes 0.5 to 1.0 units right of the tile and 0 to 0.3 ahead; a tile at
 		// (0.4, 5) gives X from 0.9 to 1.4 and Z from 5 to 5.3.
 		randomValue = UnityEngine.Random.Range (0.5f, 1.0f);
 		dalXPosition = (xPosition + randomValue);
 		randomValue = UnityEngine.Random.Range (0f, 0.3f);
 		dalZPosition = (zPosition + randomValue);
		dalGameObj.transform.position = new Vector3 ( dalXPosition, 0.02f, dalZPosition );

		dalGameObj = dalStack.Pop ();
		dalGameObj.SetActive(true);
		// The integer Range excludes its maximum and returns 1 or 2, so the second dal sits
		// exactly 1 or 2 units left and 0 to 0.3 behind.
		randomValue = UnityEngine.Random.Range (1, 3);
		dalXPosition = (xPosition - randomValue);
		randomValue = UnityEngine.Random.Range (0f, 0.3f);
 		dalZPosition = (zPosition - randomValue);
		dalGameObj.transform.position = new Vector3 ( dalXPosition, 0.02f, dalZPosition );
	}


	private void FuncCreateLand () {
		// The integer Range returns 0 to 3, which switches on one of the first four children.
		randomNumberSelect = UnityEngine.Random.Range (0, 4);	// 땅 소멸 이팩트 조절.
		landStack.Push ( Instantiate(land));
		landStack.Peek().transform.GetChild ( randomNumberSelect ).gameObject.SetActive ( true );


		// This roll gives 0 to 4. A 1 enables obstacle child 4, one chance in five. A 2 or 4
		// enables one fruit child from 5 to 10, two chances in five. A 0 or 3 leaves the tile
		// empty.
		randomNumberSelect = UnityEngine.Random.Range (0, 5);
		if ( randomNumberSelect == 1 ) {
			landStack.Peek().transform.GetChild ( 4 ).gameObject.SetActive ( true );
			tempFloatNumber = UnityEngine.Random.Range (0.1f, 0.3f);
			randomNumberSelect = UnityEngine.Random.Range (0, 2);
			if ( randomNumberSelect == 1) {
				tempFloatNumber = -tempFloatNumber;
			}
			// The child keeps its height and moves 0.1 to 0.3 units left or right and up to 0.2
			// forward or back from its spawned position.
			ObstaclePositionX = landStack.Peek().transform.GetChild ( 4 ).gameObject.transform.position.x + tempFloatNumber;	// 장애물 소환 범위 지정.
			ObstaclePositionY = landStack.Peek().transform.GetChild ( 4 ).gameObject.transform.position.y;
			tempFloatNumber = UnityEngine.Random.Range (0f, 0.2f);
			randomNumberSelect = UnityEngine.Random.Range (0, 2);
			if ( randomNumberSelect == 1) {
				tempFloatNumber = -tempFloatNumber;
			}
			ObstaclePositionZ = landStack.Peek().transform.GetChild ( 4 ).gameObject.transform.position.z + tempFloatNumber;
			ObstaclePosition = new Vector3 ( ObstaclePositionX, ObstaclePositionY, ObstaclePositionZ );
			landStack.Peek().transform.GetChild ( 4 ).gameObject.transform.position = ObstaclePosition;	// 장애물 소환.

		}else if ( randomNumberSelect == 2 || randomNumberSelect == 4 ) {		// 과일 소환.
			fruitsNumberChoose = UnityEngine.Random.Range (5, 11);
			landStack.Peek().transform.GetChild ( fruitsNumberChoose ).gameObject.SetActive ( true );
			tempFloatNumber = UnityEngine.Random.Range (0.1f, 0.3f);
			randomNumberSelect = UnityEngine.Random.Range (0, 2);
			if ( randomNumberSelect == 1) {
				tempFloatNumber = -tempFloatNumber;
			}
			ObstaclePositionX = landStack.Peek().transform.GetChild ( fruitsNumberChoose ).gameObject.transform.position.x + tempFloatNumber;	// 과일 소환 범위 지정.
			ObstaclePositionY = landStack.Peek().transform.GetChild ( fruitsNumberChoose ).gameObject.transform.position.y;
			tempFloatNumber = UnityEngine.Random.Range (0f, 0.2f);
			randomNumberSelect = UnityEngine.Random.Range (0, 2);
			if ( randomNumberSelect == 1) {
				tempFloatNumber = -tempFloatNumber;
			}
			ObstaclePositionZ = landStack.Peek().transform.GetChild ( fruitsNumberChoose ).gameObject.transform.position.z + tempFloatNumber;
			ObstaclePosition = new Vector3 ( ObstaclePositionX, ObstaclePositionY, ObstaclePositionZ );
			landStack.Peek().transform.GetChild ( fruitsNumberChoose ).gameObject.transform.position = ObstaclePosition;	// 과일 소환.
		}

		// The tile is stored inactive, and FuncGenerateLand turns it on when it pops it.
		landStack.Peek().name = "Land";
		landStack.Peek().SetActive ( false );
	}

	private void FuncCreateDal () {
		dalStack.Push ( Instantiate(dal));
		dalStack.Peek().name = "Dal";
		dalStack.Peek().SetActive ( false );
	}
}
