/*
 * A drift zone whose pointValue counts down while a car-tagged collider is inside it. A 100 ms
 * System.Timers tick sets driftUpdate only while enter is true, and Update then subtracts the car
 * driftCount's clamped DriftValue. Reaching 0 sets success, shows endObj, sends onOpen to door and
 * hides the probe. Leaving the zone, or an error on the driftCount, restores the starting value.
 * Entering and leaving also switch the GAME_MANAGER smart camera off and on.
 */
using UnityEngine;
using System.Timers;

public class driftProbe : MonoBehaviour {

	string matKey = "_Color";
	public Material focus;
	public Material norm;
	public float  pointValue;
	float  tempPointValue;

	Color32 tempColor;


	bool enter;
	driftCount drift_count;
	bool driftUpdate;

	Timer driftTimer;
	bool errorRead;

	bool success;
	public TextMesh textPoint;
	public GameObject endObj;
	public GameObject door;
	
	void Awake(){
	}

	void Start(){
		endObj.SetActive (false);
		pointValue = MyPrefab.getDriftValue ();
		textPoint.text = pointValue.ToString ("00");
		tempPointValue = pointValue;
		driftTimer = new System.Timers.Timer();
		driftTimer.Interval = 100;
		driftTimer.Elapsed += driftTimer_Elapsed;
		driftTimer.Start ();
	}

	void OnDestroy(){
		driftTimer.Stop ();
		driftTimer.Elapsed -= driftTimer_Elapsed;
		driftTimer.Dispose ();
	}

	void driftTimer_Elapsed (object sender, ElapsedEventArgs e)
	{
		if (enter) {
			driftUpdate = true;
		}
	}
	void Update(){

		if (success) {
			return;
		}

		if (enter) {
			renderer.material = focus;
			// An error resets the count once, then clears the car's error flag and errorRead
			// straight away, so counting resumes on the next frame.
			if(drift_count.error && !success){
				if(!errorRead){
					pointValue = tempPointValue;
					errorRead = true;

					invokeErrorOff();
				}
			}else{
				if(driftUpdate && !success){
					driftUpdate = false;
					pointValue -= drift_count.DriftValue;
					pointValue = Mathf.Clamp(pointValue,0,100000);
					textPoint.text = pointValue.ToString ("00");
					// The clamp makes an exact 0 reachable; for example, 0.3 left minus 0.9 clamps
					// to 0.
					if(pointValue == 0){
						if(!success){
							followON();
						}
						success = true;
						endObj.SetActive(true);
						door.SendMessage("onOpen");
						textPoint.gameObject.SetActive(false);
						renderer.enabled = false;
					}
				}
			}
		} else {
			renderer.material = norm;
		}
	}




	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "car") {
			followOFF();
			if(success)
				return;

			drift_count = other.gameObject.GetComponent<driftCount>();
			enter = true;
		}
	}

	void OnTriggerExit(Collider other){
		if (other.gameObject.tag == "car") {
			followON();
			if(success)
				return;
			pointValue = tempPointValue;
			enter = false;
		}
	}

	void invokeErrorOff(){
		drift_count.error = false;
		errorRead = false;
	}

	public bool getEnable(){
		return enter;
	}

	public bool getSuccess(){
		return success;
	}

	void followON(){
		GameObject.Find("GAME_MANAGER").GetComponent<GameManager>().onSmartCam();
	}

	void followOFF(){
		GameObject.Find("GAME_MANAGER").GetComponent<GameManager>().offSmartCam();
	}
}
