/*
 * On click, sends a fixed color with index 0 to the garage object's garageCarSelect.
 */
using UnityEngine;

public class colorSelButton : MonoBehaviour {

	public Color32 click_color;

	void OnClick(){
		GameObject.Find("garage").GetComponent<garageCarSelect>().setActiveCarColor(click_color,0);
	}
}
