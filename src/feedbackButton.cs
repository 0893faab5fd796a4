/*
 * On click, opens a fixed store address through Application.OpenURL.
 */
using UnityEngine;

public class feedbackButton : MonoBehaviour {

	void OnClick(){
		Application.OpenURL ("market://details?id=com.obsaren.drift_project");
	}
}
