using UnityEngine;
using System.Collections.Generic;

public class garageCarSelect : MonoBehaviour {

	public List<GarageCar> cars;
	public GameObject categoriPanel;

	/// <summary>
	/// Paints and saves the colour of the active car.
	/// </summary>
	public void setActiveCarColor(Color32 color, int index){
		string carID = MyPrefab.getActiveCar ();
		for (int i = 0; i != cars.Count; i++) {
			if(cars[i].CAR_ID == carID)
				cars[i].SetCarColor(color, index);
		}
	}

	public void clickCategorie(int index){
		categoriPanel.SetActive (false);
	}
}
