/*
 * Activates exactly one of four control layouts from two stored settings. The control style picks
 * left for 0 and right for any other value, and the control select picks touch for 0 and gyro for
 * any other value.
 */
using UnityEngine;

public class controlSetting : MonoBehaviour {

	public GameObject touch_left;
	public GameObject touch_right;
	public GameObject gyro_left;
	public GameObject gyro_right;

	void Start(){
		int index1 = MyPrefab.getControlStyle ();
		int index2 = MyPrefab.getControlSelect ();

		touch_left.SetActive (false);
		touch_right.SetActive (false);
		gyro_left.SetActive (false);
		gyro_right.SetActive (false);

		if (index1 == 0) {
			if(index2 == 0){
				touch_left.SetActive(true);
			}else{
				gyro_left.SetActive(true);
			}
		} else {
			if(index2 == 0){
				touch_right.SetActive(true);
			}else{
				gyro_right.SetActive(true);
			}
		}
	}
}
