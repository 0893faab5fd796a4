/*
 * Averages the wheels' absolute sideways slip each frame and, on a 100 ms System.Timers tick,
 * scores drift points and a combo multiplier into the carView HUD found on uiPanel. The timer
 * thread only sets dpUpdate and the scoring happens in Update, so at most one score step runs per
 * frame and ticks that arrive between frames merge into one.
 */
using UnityEngine;
using System.Timers;

public class driftCount : MonoBehaviour {

	public WheelCollider[] wheels;
	public float DriftValue;
	public bool error;
	public bool finish;

	[Header("Drift Point Calculation")]
	public float driftPoint_DP;
	Timer dpTimer;
	bool dpUpdate;
	float DriftValueDP;
	int comboCount;
	int comboElapse;
	public carView _carView;
	int errorComboCount = 10;
	int[] comboLimits = new int[]{10,20,30,40,50};
	public int bonusDP;

	public float getDriftValueDP {
		get{return driftPoint_DP;}
	}
	

	void Start(){
		_carView = GameObject.Find ("uiPanel").GetComponent<carView>();
		bonusDP = 0;
		dpTimer = new System.Timers.Timer ();
		dpTimer.Elapsed += TimerElapse;
		dpTimer.Interval = 100;
		dpTimer.Start ();
	}

	void OnDestroy(){
		dpTimer.Stop ();
		dpTimer.Elapsed -= TimerElapse;
		dpTimer.Dispose ();
	}

	public void AddBonus(string bonus){
		bonusDP += int.Parse (bonus);
	}

	void TimerElapse(object sender, ElapsedEventArgs e){		
		dpUpdate = true;
	}

	void Update()
	{

		if (finish)
			return;

		float pulse = 0f;

		// throughout the wheels and averaging driftvalue's.
		for(int i = 0; i != wheels.Length; i ++)
		{
			WheelHit hit;
			wheels[i].GetGroundHit(out hit);
			pulse += Mathf.Abs (hit.sidewaysSlip);
		}

		DriftValue = pulse / (wheels.Length);
		DriftValueDP = DriftValue;
		
		
		// Slip is scaled by 0.22 and clamped to 0..1 for the drift test, while DriftValueDP keeps
		// the raw average for scoring. For example, an average slip of 4 gives 0.88, which is
		// above the 0.7 threshold.
		DriftValue = Mathf.Clamp(DriftValue * 0.22f, 0.0f, 1.0f);




		if(dpUpdate){
			dpUpdate = false;
			if(DriftValue > 0.7f){
				// Points grow by raw slip times the combo level; for example, a tick at COMBO X2
				// (comboCount 1) with slip 4 adds 8.
				driftPoint_DP += DriftValueDP * (comboCount + 1);
				_carView.driftLB.text = driftPoint_DP.ToString("#");
				comboElapse ++;

				// At the top combo (comboCount 4) the bar is no longer updated.
				if(comboCount+1 != 5){
				float rate = 1f / comboLimits[comboCount];
				_carView.comboBar.value = comboElapse * rate; 

				int val = (int)( (comboElapse * rate) *10);
				setMeshSlider(val);
				}
				
				if(comboElapse == comboLimits[comboCount]){
					errorComboCount = 10;
					comboElapse = 0;
					if(comboCount != 4){
						comboCount ++;
						_carView.comboLB.text = "COMBO X" + (comboCount + 1);
					}
				}
			}else{
				errorComboCount --;
				if(errorComboCount == 0){
							_carView.comboBar.value = 0;
							comboElapse = 0;
							comboCount = 0;
							errorComboCount = 10;
							_carView.comboLB.text = string.Empty;		
				}
			}
		
		}
	}

	void setMeshSlider (int val)
	{
		char dot = '.';
		string allDots = string.Empty;
		for (int i = 0; i != val; i++) {
			allDots += dot.ToString ();
		}
	}
}
