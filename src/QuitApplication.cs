using UnityEngine;


// 종료 버튼 

public class QuitApplication : MonoBehaviour {
	private int maxClick;

	private void Start () {	// 취침모드 비활성화 ( 게임 자체가 오래 플레이하며 점수를 쌓는 게임이기 때문에, 취짐모드를 강제 비활성화 시킨다. )
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// A second Esc within 0.3 seconds quits; otherwise the delayed call resets the count.
	/// </summary>
	private void Update () {	// Esc 두 번 누르면 종료.
		if ( Input.GetKeyUp (KeyCode.Escape) ) {
			maxClick += 1;
			// The count is capped at 2, which is the quit value.
			if ( maxClick > 2 ) {
				maxClick = 2;
			}
			Invoke ("FuncCheckMaxClick", 0.3f);
			if ( maxClick == 2 ) {
				CancelInvoke ("FuncCheckMaxClick");
				Application.Quit();
			}
		}

	}

	private void FuncCheckMaxClick () {	// Esc 눌린 횟수 초기화
		maxClick = 0;
	}
}
