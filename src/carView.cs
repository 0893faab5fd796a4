/*
 * Holds the race HUD labels. FinishGame reads time, crash count and drift points back out of those
 * labels and raises the static _EndRace event with the targets loaded at Start. The component also
 * shows the tutorial on level 1 of category 0, flashes the crash label red for half a second, and
 * shows the restart button while the wheel error event reports an error.
 */
using UnityEngine;

public class carView : MonoBehaviour {
	
	public delegate void EndRace(raceData targets, raceData yours);
	public static event EndRace _EndRace;
	
	
	public struct raceData{
		public string time;
		public int dp;
		public int crash;
	}
	
	public UILabel driftLB;
	public UILabel raceTime;
	public UILabel comboLB;
	public UIProgressBar comboBar;
	public UILabel speedLB;
	public UILabel gearLB;
	public UILabel crashCount;
	Color32 normCrashColor;
	
	raceData _targets;
	raceData _yours;
	
	//target
	[Header("Target Gui")]
	public UILabel timeTargetLB;
	public UILabel dpTargetLB;
	public UILabel crashTargetLB;
	
	[Header("Restart Button")]
	public GameObject restartButton;

	[Header("TUtorial")]
	public GameObject tutorialPanel;

	public void clickTutorialClose(){
		tutorialPanel.SetActive (false);
	}

	void Start(){
		if (MyPrefab.activeLevel == 1 && MyPrefab.activeCategorie == 0) {
			tutorialPanel.SetActive(true);
		}

		normCrashColor = crashCount.color;
		ReadTargets ();
	}

	
	public void blinkCrash (int _crashCount)
	{
		crashCount.text = _crashCount.ToString ();
		crashCount.color = Color.red;
		// Each call schedules its own reset, so the stored color returns 0.5 s after every flash.
		Invoke ("InvokeNormCrashLabelColor", 0.5f);
	}

	void InvokeNormCrashLabelColor ()
	{
		crashCount.color = normCrashColor;
	}

	public void FinishGame ()
	{
		Debug.Log (raceTime.text); 
		Debug.Log (crashCount.text);
		Debug.Log (driftLB.text);

		if (_EndRace != null) {
			_yours.time = raceTime.text;
			// Both labels must hold plain integer text, because Convert.ToInt32 parses them; they
			// are read only when an _EndRace listener exists.
			_yours.crash = System.Convert.ToInt32(crashCount.text);
			_yours.dp = System.Convert.ToInt32(driftLB.text);
			
			_EndRace (_targets, _yours);
		}
	}
	
	void ReadTargets ()
	{
		_targets = MyPrefab.GetTargets ();
		timeTargetLB.text = _targets.time;
		dpTargetLB.text = _targets.dp.ToString ();
		crashTargetLB.text = _targets.crash.ToString ();
	}
	
	void OnEnable ()
	{
		WheelErrorDedect.onWheelError += WheelErrorDedect_onWheelError;
	}

	void OnDisable ()
	{
		WheelErrorDedect.onWheelError -= WheelErrorDedect_onWheelError;
	}

	void WheelErrorDedect_onWheelError (bool error)
	{
		restartButton.SetActive (error);
	}
}
