/*
 * Destroys its own game object one second after Start.
 */
using UnityEngine;


// Particle System 파괴.

public class PSDestroyed : MonoBehaviour {
	

	private void Start () {
		 Invoke("FuncDestroyed", 1f);
	}
	


	private void FuncDestroyed () {
		Destroy ( this.gameObject );
	}

}
