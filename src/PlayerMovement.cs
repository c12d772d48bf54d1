using UnityEngine;



// 플레이어 캐릭터 움직임.

public class PlayerMovement : MonoBehaviour {
	public static PlayerMovement MyInstance;

	public float speed;				// 움직임 값
	public float compareYPosition;	// 플레이어 Y포지션 , 값이 이하일 경우 추락 .

	
	private Rigidbody rBody;		// 플레이어 리지드바디
	private Vector3 direction;		// 플레이어 움직임 값
	private Animator playerAnimator;	// 플레이어 캐릭터 애니메이션 사용.

	private float yPosition;	// 현재 Y포지션 체크 에 사용.

	private bool isPressFirstTap;	// 첫터치 입력 했는가? .
	private bool isGameOver;	// 추락할 경우 게임 오버 체크  . 


	private void Awake () {
	 	if (MyInstance == null) {
	 		MyInstance = this;
	 	}
	}

	private void Start () {
		playerAnimator = GetComponent<Animator>();
		rBody = GetComponent<Rigidbody> ();
		direction = new Vector3 ( 0, 0, 1 );

		// The fall check runs every 0.8 seconds after a 1-second delay, not every frame.
		InvokeRepeating("FuncCheckFall", 1f, 0.8f);


		playerAnimator.SetBool ("isRun", false);
		isPressFirstTap = false;
		isGameOver = false;

		// The game stays frozen until the first tap in Update sets the time scale back to 1.
		Time.timeScale = 0;
	}
	

	private void Update () {
		if ( isPressFirstTap ) {	// 첫 터치 입력 했을시.
			// Game over sets speed to 0, which stops this forward move.
			transform.Translate ( direction * speed * Time.deltaTime ); 
		}else {
			if ( Input.GetMouseButtonDown( 0 )) {	// 첫터치 입력 대기.
				Time.timeScale = 1;	// 시간 재개.
				FuncGameStart ();
			}
		}
	}


	private void FuncCheckFall () {	// Invoke Update 떨어짐 체크.

		yPosition = gameObject.transform.position.y;
		// The fall sound plays only on the first detection; later checks still call FuncGameOver,
		// which does nothing once the run is over.
		if ( yPosition < compareYPosition) {
			if ( !isGameOver ) {
				SoundManager.MyInstance.FuncOhhhhSound ();
			}
			FuncGameOver ();
		}

	}

	private void FuncGameOver () {	// 게임 오버 관련 기능 활성화.
		if ( !isGameOver ) {
			isGameOver = true;
			speed = 0;
			playerAnimator.SetBool ( "isRun" , false );
			// A kinematic body is no longer moved by physics, so the player stops falling and
			// being pushed.
			rBody.isKinematic = true;

			UIScoreControl.MyInstance.FuncFinalScoreShow ();	// 현재 점수 보여줌.
			UIScoreControl.MyInstance.FuncActiveSoundControlButton ();	// 사운드 설정 버튼 활성화.
			
			GameOverAnimationControl.MyInstance.FuncGameOverMenuOpen ();

			SoundManager.MyInstance.FuncSoundVolumeDecrease ();

			AdManager.MyInstance.FuncShowVideoAd();	// 광고표시.
		}
		

	}

	
	/// <summary>
	/// Obstacles are detected as triggers and Dal objects by solid collision, so both callbacks end
	/// the run.
	/// </summary>
	private void OnTriggerEnter ( Collider hitObj) {	// 충돌 체크.
		if ( hitObj.gameObject.tag == "Obstacle") {
			FuncGameOver ();
			SoundManager.MyInstance.FuncOhSound ();
		}
	}
	private void OnCollisionEnter ( Collision hitObj ) {
		if ( hitObj.gameObject.tag == "Dal") {
			FuncGameOver ();
			SoundManager.MyInstance.FuncOhSound ();
		}
	}


	public void FuncGameStart () {	// 첫터치 시작시.
		isPressFirstTap = true;
		playerAnimator.SetBool ( "isRun" , true );
		UIScoreControl.MyInstance.FuncHiddenStartMessage ();	// 안내 메시지 숨김 실행.
		SoundManager.MyInstance.FuncSoundVolumeIncrease ();	// 오디오 소스 활성화
	}

}
