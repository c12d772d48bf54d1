/*
 * Keeps the first registered instance, whose two methods fire the MenuOpen and MenuExit triggers
 * on this object's Animator.
 */
using UnityEngine;


// GameOver 애니메이션 표시 조절.

public class GameOverAnimationControl : MonoBehaviour {
	public static GameOverAnimationControl MyInstance;

	private Animator menuAnimator;


	private void Awake () {
		if (MyInstance == null) {
			MyInstance = this;
		}
	}

	private void Start () {
		// The Animator is cached here, so a trigger call made before Start finds no Animator yet.
		menuAnimator = GetComponent<Animator>();
	}
	


	public void FuncGameOverMenuOpen () {
		menuAnimator.SetTrigger("MenuOpen");
	}

	public void FuncGameOverMenuExit () {
		menuAnimator.SetTrigger("MenuExit");
	}
}
