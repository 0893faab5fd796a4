/*
 * Feeds an engine sound event with RPM and load on each physics step, built from wheel spin and
 * sideways slip. Start reads the sfx state, starts the event and sets its volume from that state.
 * When the state is 0, FixedUpdate returns at once and nothing is updated.
 */
using UnityEngine;
using System.Collections.Generic;
using Fabric;

public class carSoundV2 : MonoBehaviour {
	public string eventName = string.Empty;
	//Fields
	private bool isPlaying = true;
	private bool prevIsPlaying;
	private float currentRpm;
	private float currentload;
	public float targetRpm = 1000f; //Input from the car script
	public float targetLoad; //Input from the car script
	public float rpmSmooth = 0.1f;
	public float loadSmooth = 0.1f;

	[Range(0, 6100)]
	public float rpm;
	public float sideFick;
	[Header("Wheels")]
	public List<WheelCollider> WW;

	[Range(1, 100)]
	[Header("Setting")]
	public float rpm_color;

	[Range(1, 3000)]
	public float drift_color;
	public float min_rpm;

	[Header("Gear Sound Color Setting")]
	public List<int> gearSoundColors;
	float tempRpm_color;
	public float tempSideFick;

	[Range(0, 6500)]
	public float debugRPM;
	public bool simpleEngineModel;

	public BaseCarV2 car;

	private int enSfx;

	//Methods
	void Start () {
		enSfx = MyPrefab.getSfxState ();
		Fabric.SoundPack.Engine.Start(eventName, null);

		car = (BaseCarV2)GetComponent(typeof(BaseCarV2));

		Fabric.SoundPack.Engine.SetVolume (eventName, enSfx, null);
	}

	void FixedUpdate () {
		if (enSfx == 0)
			return;

		rpm = 0;
		tempSideFick = 0;
		tempRpm_color = rpm_color - car.gearIndex;

		for (int i = 0; i != WW.Count; i++) {
			rpm += WW [i].rpm;
		}

		sideFick = 0;
		for (int i = 0; i!= WW.Count; i++) {
			WheelHit h;
			WW [i].GetGroundHit (out h);
			sideFick += Mathf.Abs (h.sidewaysSlip);
		}
		sideFick = Mathf.Clamp (sideFick, 0, 10);
		tempSideFick = sideFick * drift_color;


		// The sum is divided by 2 whatever WW holds. For example, two wheels at 300 rpm give 300,
		// and with rpm_color 10 in gear 2 that becomes 300 * 8 = 2400 before min_rpm.
		rpm = (rpm / 2);
		rpm *= tempRpm_color;
		rpm += min_rpm;
		// gearSoundColors needs an entry for every gear index the car can report.
		rpm -= gearSoundColors [car.gearIndex];

			// Slip is added only when GetSpeed returns exactly 1.
			if (car.GetSpeed() == 1f) {
				rpm += tempSideFick;
			}

			
			rpm = Mathf.Clamp (rpm, 0, 6000);

		targetRpm = rpm;

		// Eases currentRpm toward the target by rpmSmooth per step and derives load from the
		// remaining gap: a gap of 0 gives 0.5, and a gap of 100 gives 1.0.
		if (simpleEngineModel) {
			currentRpm += (targetRpm - currentRpm) * rpmSmooth;
			float tRpm = ((targetRpm - currentRpm) * 0.01f + 1.0f) * 0.5f;
			currentload += (tRpm - currentload) * loadSmooth;
		}
		else {
			currentRpm = targetRpm;
			currentload = targetLoad;
		}
		
		Fabric.SoundPack.Engine.SetRPM (eventName, currentRpm, null);
		Fabric.SoundPack.Engine.SetLoad (eventName, currentload, null);
	}
}
