using UnityEngine;


// 장애물과 나무 재사용.

public class DalReSet : MonoBehaviour {

	private void OnEnable () {
		// This runs each time the pool reactivates the object, returning it to the pool 18 seconds
		// later.
		Invoke ("FuncObjectReset", 18f);
	}

	private void OnDisable () {
		// A return scheduled while the object was active, at its creation too, ends when it is hidden.
		CancelInvoke ("FuncObjectReset");
	}
	



	private void FuncObjectReset () {
		// After the push, Peek returns this same object, which stays hidden until it is popped
		// again.
		LandControll.MyInstance.DalStack.Push(gameObject);
		LandControll.MyInstance.DalStack.Peek().SetActive(false);
	}

}
