/*
 * A category button that unlocks by star count and shows that category's time, drift point and
 * crash limits. OnEnable decides clickability and fills the limit texts each time the button is
 * enabled; OnClick then tells the garage, stores the index and raises the static changeCategori
 * event.
 */
using UnityEngine;

public class categoriItem : MonoBehaviour {

	public delegate void ChangeCategori(int index);
	public static event ChangeCategori changeCategori;

	public garageCarSelect garage;
	public GameObject lockItem;
	public GameObject unlockItem;
	public int categoriIndex;
	public int categoriLimit;
	public UILabel lbLimitStar;

	[Header("V2 items")]
	public UILabel timeLimit;
	public UILabel dpLimit;
	public UILabel crashLimit;

	bool clicken;
	
	void OnEnable () {
		// Category 0 is always clickable and its lock items are left untouched. The others unlock
		// once the stored star count reaches categoriLimit; for example, a limit of 6 with 6 stars
		// unlocks.
		if (categoriIndex != 0) {
			int starC = MyPrefab.getStars ();
			if(categoriLimit <= starC){
				clicken = true;
				lockItem.SetActive(false);
				unlockItem.SetActive(true);
			}else{
				lbLimitStar.text = categoriLimit.ToString();
				clicken = false;
				lockItem.SetActive(true);
				unlockItem.SetActive(false);
			}
		} else {
			clicken = true;
		}

		// An index outside 0..3 leaves the limit labels unchanged.
		switch (categoriIndex) {
		case 0:
			timeLimit.text = MyPrefab.c1_time_limit;
			dpLimit.text = MyPrefab.c1_dp_limit.ToString();
			crashLimit.text = MyPrefab.c1_crash_limit.ToString();			
			break;
		case 1:
			timeLimit.text = MyPrefab.c2_time_limit;
			dpLimit.text = MyPrefab.c2_dp_limit.ToString();
			crashLimit.text = MyPrefab.c2_crash_limit.ToString();
			break;
		case 2:
			timeLimit.text = MyPrefab.c3_time_limit;
			dpLimit.text = MyPrefab.c3_dp_limit.ToString();
			crashLimit.text = MyPrefab.c3_crash_limit.ToString();
			break;
		case 3:
			timeLimit.text = MyPrefab.c4_time_limit;
			dpLimit.text = MyPrefab.c4_dp_limit.ToString();
			crashLimit.text = MyPrefab.c4_crash_limit.ToString();
			break;
		}
	}

	void OnClick(){
		if (clicken) {
				garage.clickCategorie (categoriIndex);
				MyPrefab.setCategorieIndex(categoriIndex);

			if(changeCategori != null)
				changeCategori(categoriIndex);
		}
	}
}
