/*
 * A clickable color swatch. While mainPanel is active, a mouse press makes the parent reset the
 * other cubes to normY, moves this cube to clickY, and sends its color and index to the garage
 * object's garageCarSelect.
 */
using UnityEngine;

public class colorCube : MonoBehaviour {

	public int index;
	public GameObject mainPanel;
	public Color32 color;
	float normY = 0.048f;
	float clickY = 0.02f;

	void OnMouseDown(){
		if (mainPanel.activeSelf) {
			transform.parent.GetComponent<colorCubeParent> ().clickObj (gameObject);
			transform.localPosition = new Vector3 (transform.localPosition.x, clickY, transform.localPosition.z);

			GameObject.Find("garage").GetComponent<garageCarSelect>().setActiveCarColor(color,index);
		}
	}

	public void unClick(){
		transform.localPosition = new Vector3 (transform.localPosition.x, normY, transform.localPosition.z);
	}

	public void upState(){
		transform.localPosition = new Vector3 (transform.localPosition.x, clickY, transform.localPosition.z);
	}

}
