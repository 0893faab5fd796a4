/*
 * Turns touches and, in gyro mode, device tilt into driving inputs on each physics step. Every
 * touch is raycast through the layer's NGUI camera and classified by the tag of the collider it
 * hits. The flags are rebuilt from scratch on each step, so a button counts as pressed only while
 * a touch rests on it. Steering comes from tilt times gyro sensitivity when the control select is
 * 1, and from the left and right touch zones when it is 0.
 */
using UnityEngine;

public class direksiyon_v1 : MonoBehaviour {
	public float g_steering=5f;
	public float acceleration;
	public bool gazStatus;
	public bool breakStatus;
	public bool hardBreakStatus;
	public bool backStatus;
	public slideWheel SWheel;
	Camera camera;
	int style;
	float touchSens;
	float gyroSens;
	
	void Start(){
		touchSens = MyPrefab.getCalcTouchSens (0.77f);
		gyroSens = MyPrefab.getCalcGyroSens(0.5f);

		gazStatus = false;
		hardBreakStatus = false;
		breakStatus = false;
		camera = NGUITools.FindCameraForLayer(transform.gameObject.layer);

		style = MyPrefab.getControlSelect ();
	}

	void FixedUpdate(){
		
		if (style == 1) {
			acceleration = Input.acceleration.x * gyroSens;
		}

		Touchtest ();
	}
	
	void Touchtest(){
		bool tempGaz = false;
		bool tempBreak = false;
		bool tempHardBreak = false;
		bool tempBack = false;

		bool tempLeft = false;
		bool tempRight = false;
		
		for (int i=0; i<Input.touchCount; i++) 
		{
			Touch t = Input.GetTouch (i);
			int status = TouchIn (t);
			if (status == 2) {
				tempGaz = true;
			} else if (status == 3) {
				tempBreak = true;
			} else if (status == 1) {
				tempHardBreak = true;
			} else if (status == 4) {
				tempBack = true;
			}else if (status == 5) {
				tempLeft = true;
			}else if (status == 6) {
				tempRight = true;
			}
		}

		if (style == 0) {
			if (tempLeft) {
				// Eases toward full lock at twice deltaTime per step and drops straight to 0 when
				// neither zone is touched; left wins if both are held.
				acceleration = Mathf.Lerp (acceleration, -1f * touchSens, Time.deltaTime*2f);
			} else if (tempRight) {
				acceleration = Mathf.Lerp(acceleration,1f * touchSens, Time.deltaTime*2f);
			} else {
				acceleration = 0f;
			}
		}
		gazStatus = tempGaz;
		breakStatus = tempBreak;
		hardBreakStatus = tempHardBreak;
		backStatus = tempBack;

	}
	
	int TouchIn( Touch drag ) {
		// Returns 0 when the ray hits nothing within 100 units or hits a collider with some other
		// tag.
		Ray ray = camera.ScreenPointToRay (drag.position);
		RaycastHit hit;
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 100f)){
			if(hit.collider.gameObject.tag == "gaz"){
				return 2;
			}
			else if(hit.collider.gameObject.tag == "fren"){
				return 3;
			}
			else if(hit.collider.gameObject.tag == "back"){
				return 4;
			}
			else if(hit.collider.gameObject.transform.tag == "hardbreak"){
				return 1;
			}
			else if(hit.collider.gameObject.transform.tag == "left"){
				return 5;
			}
			else if(hit.collider.gameObject.transform.tag == "right"){
				return 6;
			}
		}
		
		return 0;
	}
}
