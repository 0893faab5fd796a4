using UnityEngine;

/// <summary>
/// The door of a drift zone; driftProbe sends "onOpen" when the zone is cleared.
/// </summary>
public class driftDoor : MonoBehaviour {

	void onOpen(){
		gameObject.SetActive (false);
	}
}
