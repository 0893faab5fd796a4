/*
 * Keeps one cube of colorBoxes in the selected position. clickObj resets every other cube, and
 * setPosition selects the cube whose index matches and resets the rest, or resets all of them when
 * none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class colorCubeParent : MonoBehaviour {

	public List<GameObject> colorBoxes;

	public void clickObj(GameObject cube){

		for (int i = 0; i!=colorBoxes.Count; i++) {
			if(colorBoxes[i] != cube)
				colorBoxes[i].GetComponent<colorCube>().unClick();
		}
	}

	public void  setPosition(int index){
		for (int i = 0; i!=colorBoxes.Count; i++) {
			if(index == colorBoxes[i].GetComponent<colorCube>().index){
				colorBoxes[i].GetComponent<colorCube>().upState();
			}else{
				colorBoxes[i].GetComponent<colorCube>().unClick();
			}
		}
	}
}
