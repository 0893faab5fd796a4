/*
 * Shows the selected category's name, taken from the stored index at start and from every
 * categoriItem change event, which also calls MyPrefab.setCategoriScene. Each index must fall
 * within categoriNames.
 */
using UnityEngine;
using System.Collections.Generic;

public class categoriCombo : MonoBehaviour {

	public List<string> categoriNames;
	public UILabel lb;

	void  OnEnable(){
		categoriItem.changeCategori += CategoriItem_changeCategori;
	}
	
	void OnDisable(){
		categoriItem.changeCategori -= CategoriItem_changeCategori;
	}

	void CategoriItem_changeCategori (int index)
	{
		lb.text = categoriNames[index];
		MyPrefab.setCategoriScene ();
	}


	void Start () {
		int index = MyPrefab.getCategorieIndex ();
		lb.text = categoriNames [index];
	}

}
