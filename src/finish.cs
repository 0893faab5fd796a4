/*
 * Builds the end-of-race result screen when carView raises _EndRace. It fills the target and
 * actual labels, hides the in-race panels, grades the result, and opens the panel two seconds
 * later. Each passing check among time, crashes and drift points earns a star. On a time pass, the
 * stars animate, the result is stored through MyPrefab and the drift points are added as coins.
 * The shown coin total then counts up in Update until hardEnd snaps it to the final value.
 */
using UnityEngine;
using System.Collections.Generic;

public class finish : MonoBehaviour {

	public GameObject ParentPanel;

	[Header("Your results")]
	public UILabel your_time;
	public UILabel your_dp;
	public UILabel your_crash;

	[Header("Targets")]
	public UILabel target_time;
	public UILabel target_dp;
	public UILabel target_crash;

	[Header("Others Panel")]	
	public GameObject ControlPanel;
	public GameObject ViewPanel;
	public GameObject buttonsPanel;
	public GameObject finishLB;
	public GameObject timeout;
	public GameObject nextButton;

	[Header("Animation Sprites")]
	public UISprite time_sprite;
	public UISprite dp_sprite;
	public UISprite crh_sprite;
	public string ok_sprite;
	public string err_sprite;

	public GameObject garageDP;

	[Header("Starts")]
	public List<GameObject> starList;
	
	void OnEnable(){
		carView._EndRace += CarView__EndRace;
	}


	void OnDisable(){
		carView._EndRace -= CarView__EndRace;
	}

	void CarView__EndRace (carView.raceData targets, carView.raceData yours)
	{
		target_time.text = targets.time;
		target_dp.text = targets.dp.ToString();
		target_crash.text = targets.crash.ToString();

		your_time.text = yours.time;
		your_dp.text = yours.dp.ToString();
		your_crash.text = yours.crash.ToString();

		ControlPanel.SetActive (false);
		ViewPanel.SetActive (false);
		buttonsPanel.SetActive (false);

		calcResults (targets, yours);

		Invoke ("openDelay", 2f);
	}

	void openDelay(){
		ParentPanel.SetActive (true);
		subDp = true;
		Invoke ("hardEnd", 0.5f);
	}

	void calcResults (carView.raceData targets, carView.raceData yours)
	{
		int cStar = 0;
	
		if (calcTime (targets.time, yours.time)) {
			time_sprite.spriteName = ok_sprite;
			timeout.SetActive (false);
			finishLB.SetActive (true);
			nextButton.SetActive (true);
			cStar ++;
		} else {
			time_sprite.spriteName = err_sprite;
			timeout.SetActive (true);
			finishLB.SetActive (false);
			nextButton.SetActive (false);
			// timeoutOk stays set on this instance, which makes the reward block below skip.
			timeoutOk = true;
			garageDP.SetActive (false);
			subDp = false;
		}

		// Ties pass: matching the target crash count or drift points still earns the star.
		if (targets.crash >= yours.crash) {
			crh_sprite.spriteName = ok_sprite;
			crh_sprite.color = Color.white;
			cStar ++;
		} else {
			crh_sprite.spriteName = err_sprite;
			crh_sprite.color = Color.red;
		}

		if (targets.dp <= yours.dp) {
			dp_sprite.spriteName = ok_sprite;
			dp_sprite.color = Color.white;
			cStar ++;
		} else {
			dp_sprite.spriteName = err_sprite;
			dp_sprite.color = Color.red;
		}
	
		if (!timeoutOk) {
			// starList needs at least as many entries as stars earned, which is at most three;
			// each tween is reset before it plays so that it restarts.
			for (int i = 0; i != cStar; i++) {		
				starList [i].GetComponent<TweenScale> ().ResetToBeginning ();
				starList [i].GetComponent<TweenPosition> ().ResetToBeginning ();
				starList [i].SetActive (true);
				starList [i].GetComponent<TweenScale> ().Play (true);
				starList [i].GetComponent<TweenPosition> ().Play (true);
			}

			gDp = MyPrefab.getCoin ();
			garageDP.SetActive (true);
			garageDP.GetComponent<UILabel> ().text = gDp.ToString ();
			targetDP = gDp + yours.dp;
			Debug.Log ("Target dp " + targetDP);

			
			MyPrefab.addStarV2 (cStar, yours.time, yours.dp.ToString(), yours.crash.ToString());
			MyPrefab.addCoin (yours.dp);

		}

		// The next button ends up following staticLimits.isValidNext alone, which overrides the
		// time-based choice above.
		if (staticLimits.isValidNext ()) {
			nextButton.SetActive (true);
		} else {
			nextButton.SetActive (false);
		}
	}
	int gDp;
	bool subDp;
	int targetDP;
	bool timeoutOk;


	void Update(){
		if (subDp) {
			// Moves the shown value by a deltaTime*10 share of the remaining gap each frame,
			// truncated to int; for example, 100 toward 200 at 0.1 shows 110.
			gDp = (int)Mathf.Lerp(gDp,targetDP,Time.deltaTime*10f);
			garageDP.GetComponent<UILabel>().text = gDp.ToString();
			}
	}

	void hardEnd ()
	{
		subDp = false;
		garageDP.GetComponent<UILabel> ().text = targetDP.ToString ();
	}
	
	
	bool calcTime (string targetTime, string yourTime)
	{
		// Both strings must be minutes:seconds with integer parts; for example, against a target
		// of 1:30, a time of 1:30 passes and 1:31 fails.
		string[] x = targetTime.Split (':');
		int t_min = System.Convert.ToInt32 (x [0]);
		int t_sec = System.Convert.ToInt32 (x [1]);
		
		x = yourTime.Split (':');
		int y_min = System.Convert.ToInt32 (x [0]);
		int y_sec = System.Convert.ToInt32 (x [1]);
		
		//checking min
		if (y_min < t_min) {
			return true;
		} else if (y_min == t_min && y_sec <= t_sec) {
			return true;
		}
	
		return false;
	}
	
	public void click_next ()
	{
		GameObject.Find("Panel_Loading").GetComponent<LoadingScript>().OpenAsycLevel(staticLimits.getNextLevelName());
	}

	public void click_replay ()
	{
		GameObject.Find("Panel_Loading").GetComponent<LoadingScript>().OpenAsycLevel("pist_" + MyPrefab.activeLevel.ToString("00"));
	}

	public void click_garage ()
	{
		GameObject music = GameObject.Find ("GamePlaySound");
		DestroyImmediate (music);

		GameObject.Find("Panel_Loading").GetComponent<LoadingScript>().OpenAsycLevel("menuV2");
	}
}
