/*
 * Plays one-shot effects and steps the AudioSource volume, but only when the PlayerPrefs key
 * SoundAction holds 1. A missing key reads 0, so sound stays off by default. The source starts
 * muted in Start. FuncSoundVolumeIncrease steps it through 0.05, 0.1, 0.25 and 0.4 over 1.5
 * seconds, and FuncSoundVolumeDecrease steps it through 0.35, 0.2, 0.1 and 0 over 0.9 seconds.
 */
using UnityEngine;
using System.Collections;



public class SoundManager : MonoBehaviour {
	public static SoundManager MyInstance;

	public AudioClip bonusSound;	// 과일 먹음.
	public AudioClip ohSound;	// 충돌
	public AudioClip ohhhhSound;	// 떨어짐.

	private AudioSource audioSource;


	private void Awake () {
	 	// Only the first instance registers; others calling through MyInstance reach it.
	 	if (MyInstance == null) {
	 		MyInstance = this;
	 	} 
	}

	private void Start () {
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = 0;
	}

	public void FuncOhSound () {

		if ( PlayerPrefs.GetInt ("SoundAction") == 1) {
			// A volume scale of 2 plays this clip louder than the bonus sound, whose scale is 1.
			audioSource.PlayOneShot (ohSound, 2f);
		}

	}

	public void FuncOhhhhSound () {

		if ( PlayerPrefs.GetInt ("SoundAction") == 1) {
			audioSource.PlayOneShot (ohhhhSound, 1.5f);
		}

	}

	public void FuncBonusSound () {
		if ( PlayerPrefs.GetInt ("SoundAction") == 1) {
			audioSource.PlayOneShot (bonusSound, 1f);
		}

	}

	public void FuncSoundVolumeIncrease () {
		if ( PlayerPrefs.GetInt ("SoundAction") == 1) {
			StartCoroutine ( FuncSoundIncrease () );
		}
	}

	public void FuncSoundVolumeDecrease () {
		if ( PlayerPrefs.GetInt ("SoundAction") == 1) {
			StartCoroutine ( FuncSoundDecrease () );
		}
	}

	private IEnumerator FuncSoundIncrease () {	// 음악 소리.
		audioSource.volume = 0.05f;
		yield return new WaitForSeconds (0.5f);
		audioSource.volume = 0.1f;
		yield return new WaitForSeconds (0.5f);
		audioSource.volume = 0.25f;
		yield return new WaitForSeconds (0.5f);
		audioSource.volume = 0.4f;
	}

	private IEnumerator FuncSoundDecrease () {
		audioSource.volume = 0.35f;
		yield return new WaitForSeconds (0.3f);
		audioSource.volume = 0.2f;
		yield return new WaitForSeconds (0.3f);
		audioSource.volume = 0.1f;
		yield return new WaitForSeconds (0.3f);
		audioSource.volume = 0f;
	}
}
