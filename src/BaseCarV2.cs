/*
 * Drives a wheel-collider car on each physics step. FixedUpdate measures speed, lets UpdateGear
 * pick a gear from per-gear speed limits, then UpdateCar turns throttle, brake, drift and steering
 * input into wheel torque, brake torque and steer angles. Off Android, input comes from the
 * keyboard and axes; on Android it comes from the direksiyon_v1 component on the "controls"
 * object. Each gear change swaps the torque value, updates the gear label and briefly moves the
 * center of mass, which FixedUpdate then eases back. Trigger and collision callbacks end the race,
 * apply the brakes and flag drift errors for the drift counter.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class BaseCarV2 : MonoBehaviour
{
    [Header("PREFAB ID")]
    public string PREFAB_ID;

    [Header("Car Setting")]
    public WheelV2 FR;
    public WheelV2 FL;
    public WheelV2 RR;
    public WheelV2 RL;
    public float Torque;
    public float brakeTorque;
   
    [Header("Physics Setting")]
    public Transform COM;
    /// <summary>
    /// Local-space center of mass set on each gear change, before it is eased back toward
    /// centerOfMass.
    /// </summary>
    public Vector3 massGearUp;
    /// <summary>
    /// Resting center of mass, captured in Start from the scaled COM marker.
    /// </summary>
    public Vector3 centerOfMass;

    [Header("Gear System")]
    public gearSystem GearSystem;
    /// <summary>
    /// Copy of the current gear's limit and torque; UpdateGear refreshes it each step before
    /// UpdateCar reads speedLimit.
    /// </summary>
    private gearSystem.gearData gearData;

    [Header("GUi Items")]
    public carView _carView;

    [Header("Drift Values")]
    public driftCount _driftCount;

    [Header("Stop Flare")]
    public GameObject stop;
    public Material stopMat;

    private GameObject mobileControl;

    public float speed;
    private float wheelSpeed;
    private float acceleration;
    private float lastVelocity;
   
    public int gearIndex;
    /// <summary>
    /// True while an upshift is scheduled; UpdateGear does nothing until gearUpDelay clears it.
    /// </summary>
    private bool upWait;
    private bool brake;
    /// <summary>
    /// True for 0.5 s after a gear change, while FixedUpdate lerps the center of mass back.
    /// </summary>
    private bool setMass;
    private float RotationValueFL;
    private float RotationValueFR;
    private bool isStart;

    [Header("Protected")]
    public bool isFinish;

    public void FinishRace()
    {
        isFinish = true;
    }
    public void StartRace()
    {
        isStart = true;
    }

    void invokeDriftError()
    {
        _driftCount.error = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        // A probe hit raises the drift error flag and clears it 1.5 s later; hits during those 1.5
        // s do not schedule another reset.
        if (collision.gameObject.tag == "probe")
        {
            if (!_driftCount.error)
            {
                _driftCount.error = true;
                Invoke("invokeDriftError", 1.5f);
            }
            OnCrash();
        }
        else if (collision.gameObject.tag == "ambiant")
        {
            OnCrash();
        }
    }
    
    void OnCrash()
    {

    }


    void OnTriggerEnter(Collider other)
    {
        // After the finish, further triggers are ignored.
        if (isFinish) return;
        if (other.gameObject.tag == "finish")
        {
            // Brakes go on all four wheels half a second after the line; once isFinish is set
            // FixedUpdate stops calling UpdateCar, so nothing releases them.
            Invoke("InvokeBrake", 0.5f);
            FinishRace();
            _driftCount.finish = true;
            return;
        }    
    }


    void Start()
    {
        // A stored sfx state of 1 enables gear-change sounds; any other value disables them.
        if (MyPrefab.getSfxState() == 1)
        {
            GearSystem.sfxEn = true;
        }
        else
        {
            GearSystem.sfxEn = false;
        }

        _carView = GameObject.Find("uiPanel").GetComponent<carView>();

        mobileControl = GameObject.Find("controls");
       
        // Sets the global physics step to 0.03 s, which applies to every other rigidbody in the
        // scene as well.
        Time.fixedDeltaTime = 0.03f;

        // The COM marker's local position is scaled per axis by this object's local scale, e.g. a
        // marker at (0, 0.5, 1) with scale 2 gives (0, 1, 2).
        GetComponent<Rigidbody>().centerOfMass = new Vector3(COM.localPosition.x * transform.localScale.x, COM.localPosition.y * transform.localScale.y, COM.localPosition.z * transform.localScale.z);
        // Caps spin at 5 radians per second.
        GetComponent<Rigidbody>().maxAngularVelocity = 5;
        centerOfMass = GetComponent<Rigidbody>().centerOfMass;
       
        // Begins with the first gear's torque.
        Torque = GearSystem._gearData[0].tourq;
    }


    void InvokeBrake()
    {
        FR._wheelCollider.brakeTorque = brakeTorque;
        FL._wheelCollider.brakeTorque = brakeTorque;
        RR._wheelCollider.brakeTorque = brakeTorque;
        RL._wheelCollider.brakeTorque = brakeTorque;
    }

    void FixedUpdate()
    {
        // Once finished, drive torque is zeroed each step and the rest of the update is skipped.
        if (isFinish)
        {
            FR.setTourq(0);
            FL.setTourq(0);
            RR.setTourq(0);
            RL.setTourq(0);
            return;
        }

        if (setMass)
        {
            // In FixedUpdate, Time.deltaTime equals the 0.03 s step, so each step covers 15% of
            // the remaining gap; after the 0.5 s window (about 16 steps) roughly 7% of the offset
            // is left.
            GetComponent<Rigidbody>().centerOfMass = Vector3.Lerp(GetComponent<Rigidbody>().centerOfMass,centerOfMass, Time.deltaTime * 5);
        }

        float rpmR = (RR._wheelCollider.rpm + RL._wheelCollider.rpm) / 2;
        // Average rear rpm converted to km/h with the radius in metres: circumference times
        // revolutions per minute times 60, divided by 1000. Radius 0.35 at 500 rpm gives about 66.
        wheelSpeed = 2f * Mathf.PI * RR._wheelCollider.radius * rpmR * 60f / 1000f;
        // Body speed is the velocity magnitude tripled; this value, not wheelSpeed, is compared
        // against the gear limits and shown on the label.
        speed = GetComponent<Rigidbody>().velocity.magnitude * 3;     
        
        // "000" pads to three digits, so 7.6 shows as "008".
        _carView.speedLB.text = speed.ToString("000");

        // Gear selection runs first, so UpdateCar compares against this step's gear data.
        UpdateGear();          
        UpdateCar();

        Debug.Log(wheelSpeed);
    }

    void calcFiziks()
    {
        // Yaw torque scales with throttle times steering input times 500; GetSpeed also switches
        // the brake lights as a side effect.
        GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * (GetSpeed() * GetInputLR()*500));        
      
        acceleration = 0;
        // Forward acceleration is the change in local forward velocity over the fixed step;
        // lastVelocity keeps the value for the next call.
        acceleration = (transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z - lastVelocity) / Time.fixedDeltaTime;        
        lastVelocity = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z;
    }

    void UpdateCar()
    {        
        // Brake is read first, but drift takes precedence: while drifting, brake input is ignored.
        brake = GetBrake();
        if (!GetDrift())
        {
            // Leaving drift releases the rear hard brake on every step.
            RR.HardBreak(false);
            RL.HardBreak(false);

            if (!brake)
            {
                RR._wheelCollider.brakeTorque = 0;
                RL._wheelCollider.brakeTorque = 0;

                FR._wheelCollider.brakeTorque = 0;
                FL._wheelCollider.brakeTorque = 0;

                // Drive torque is cut once speed reaches the current gear's limit plus 2, e.g.
                // with a limit of 80 torque stops at 82 and above.
                if (speed < gearData.speedLimit + 2)
                {
                   
                    // Throttle input scales the gear torque; on Android that input is 1, 0 or
                    // -0.8.
                    float tourq = Torque * GetSpeed();

                    FR.setTourq(tourq);
                    FL.setTourq(tourq);

                    RR.setTourq(tourq);
                    RL.setTourq(tourq);
                }
                else
                {
                    FR.setTourq(0);
                    FL.setTourq(0);

                    RR.setTourq(0);
                    RL.setTourq(0);
                }
            }
            else
            {
                // Above 2 km/h of rear wheel speed, braking cuts the drive and brakes only the
                // front wheels.
                if (wheelSpeed > 2)
                {
                    FR.setTourq(0);
                    FL.setTourq(0);
                    RR.setTourq(0);
                    RL.setTourq(0);

                    FR._wheelCollider.brakeTorque = brakeTorque;
                    FL._wheelCollider.brakeTorque = brakeTorque;
                }
                else
                {
                    // At or below 2 km/h, brake input drives instead of braking, so on Android
                    // holding brake with no gas applies -0.8 of the torque and reverses.
                    float tourq = Torque * GetSpeed();

                    FR._wheelCollider.brakeTorque = 0;
                    FL._wheelCollider.brakeTorque = 0;

                    FR.setTourq(tourq);
                    FL.setTourq(tourq);

                    RR.setTourq(tourq);
                    RL.setTourq(tourq);
                }
            }
        }
        else
        {           
            // Drifting drives only the front wheels and locks the rear ones with HardBreak.
            float tourq = Torque * GetSpeed();

            FR.setTourq(tourq);
            FL.setTourq(tourq);
            RR.setTourq(0);
            RL.setTourq(0);

            RR.HardBreak(true);
            RL.HardBreak(true);            
        }

        //FRONT Wheels
        float steerAngle = GetInputLR();
        // Desktop input is already within ±55 degrees; the clamp holds the Android value to the
        // same range.
        steerAngle = Mathf.Clamp(steerAngle, -55f, 55f);
        FL._wheelCollider.steerAngle = steerAngle;
        FR._wheelCollider.steerAngle = steerAngle;

        if (FL.WHEELBODY != null)
        {
            // The visible front wheels turn 80% of the steer angle on top of the collider's own
            // rotation.
            FL.WHEELBODY.transform.rotation = FL._wheelCollider.transform.rotation * Quaternion.Euler(0, FL._wheelCollider.steerAngle*0.8f, 0);
            FR.WHEELBODY.transform.rotation = FR._wheelCollider.transform.rotation * Quaternion.Euler(0, FR._wheelCollider.steerAngle*0.8f, 0);
        }

        // rpm times 6 gives degrees per second (360 over 60), so 100 rpm adds 600 degrees per
        // second of accumulated roll.
        RotationValueFL += FL._wheelCollider.rpm * 6 * Time.deltaTime;
        RotationValueFR += FR._wheelCollider.rpm * 6 * Time.deltaTime;
    }
   

    void UpdateGear()
    {
        if (upWait) return;
        // gearIndex must stay inside _gearData; each shift below keeps it between 0 and Count - 1.
        gearData = GearSystem._gearData[gearIndex];
        // Reaching the limit does not shift at once: gearUpDelay runs after GearSystem.gearUpDelay
        // seconds and checks the speed again.
        if (speed >= gearData.speedLimit)
        {
            upWait = true;
            Invoke("gearUpDelay", GearSystem.gearUpDelay);  
           
        }
        else
        {
            if (gearIndex != 0)
            {
                // Downshifts happen at once when speed drops below the previous gear's limit; with
                // limits 40, 80, 120, the second gear drops to the first below 40.
                if (speed < GearSystem._gearData[gearIndex - 1].speedLimit && gearIndex != 0)
                {
                    gearIndex--;
                    // The label counts gears from 1.
                    _carView.gearLB.text = (gearIndex + 1).ToString();                       
                    gearData = GearSystem._gearData[gearIndex];
                    Torque = gearData.tourq;
                }
            }
        }
    }


    void gearUpDelay()
    {
        // The upshift happens only if speed still meets the limit after the delay; in the last
        // gear nothing changes.
        if (speed >= gearData.speedLimit)
        {
            if (gearIndex != GearSystem._gearData.Count - 1)
            {
                gearIndex++;
                _carView.gearLB.text = (gearIndex + 1).ToString();

                GearSystem.gearUpSoundPlay();

                gearData = GearSystem._gearData[gearIndex];
                Torque = gearData.tourq;

                // The center of mass jumps to massGearUp, then setMass lets FixedUpdate ease it
                // back to centerOfMass until waitCenterOffMass clears the flag 0.5 s later.
                gameObject.GetComponent<Rigidbody>().centerOfMass = massGearUp;
                setMass = true;
                Invoke("waitCenterOffMass", 0.5f);
            }
        }
        else
        {
            // If speed fell during the delay, the UpdateGear downshift rule applies, with the same
            // center-of-mass jolt an upshift gets.
            if (gearIndex != 0)
            {
                if (speed < GearSystem._gearData[gearIndex - 1].speedLimit && gearIndex != 0)
                {
                    gearIndex--;
                    _carView.gearLB.text = (gearIndex + 1).ToString();
                    gameObject.GetComponent<Rigidbody>().centerOfMass = massGearUp;
                    setMass = true;
                    Invoke("waitCenterOffMass", 0.5f);
                    gearData = GearSystem._gearData[gearIndex];
                    Torque = gearData.tourq;
                }
            }
        }

        // Clearing upWait reopens UpdateGear whatever the outcome.
        upWait = false;
    }

    void waitCenterOffMass()
    {
        setMass = false;
    }

    public bool GetBrake()
    {
        // The X key brakes on any non-Android platform. Otherwise the mobile brake status counts
        // only while the rear wheels roll forward and the body moves faster than 1 unit per
        // second, and reading it needs the controls object even off Android.
        if (Application.platform != RuntimePlatform.Android)
        {          
            if (Input.GetKey(KeyCode.X)) return true;
        }

        if (wheelSpeed > 0)
        {
            if (GetComponent<Rigidbody>().velocity.magnitude > 1.0f)
            {
                return mobileControl.GetComponent<direksiyon_v1>().breakStatus;
            }
        } 

        return false;
    }

    public bool GetDrift()
    {
        // Drift reads the Z key on every platform.
        if (Input.GetKey(KeyCode.Z)) return true;
        return false;
    }
    
    public float GetSpeed()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            // On desktop the brake lights show whenever the vertical axis is below full throttle,
            // and the raw axis from -1 to 1 is returned.
            if (Input.GetAxis("Vertical") < 1)
            {
                stop.SetActive(true);
                stopMat.SetFloat("_Intensity", 3);
                
            }
            else
            {
                stop.SetActive(false);
                stopMat.SetFloat("_Intensity", 0);
            }
            return Input.GetAxis("Vertical");
        }
        else
        {
            // On Android, gas returns full throttle with the lights off. Without gas the lights go
            // on, and braking below 2 km/h returns -0.8 for reversing; otherwise the result is 0.
            if (mobileControl.GetComponent<direksiyon_v1>().gazStatus)
            {
                stop.SetActive(false);
                stopMat.SetFloat("_Intensity", 0);
                return 1;
            }
            else
            {
                if (wheelSpeed < 2)
                {
                    stop.SetActive(true);
                    stopMat.SetFloat("_Intensity", 3);
                    if (mobileControl.GetComponent<direksiyon_v1>().breakStatus)
                    {
                        return -0.8f;
                    }
                }
                else
                {
                    stop.SetActive(true);
                    stopMat.SetFloat("_Intensity", 3);
                }

                return 0;
            }
        }
    }

    public float GetInputLR()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            // Desktop steering maps the horizontal axis to ±55 degrees; on Android the controls'
            // acceleration value is used as the angle directly.
            return 55f * Input.GetAxis("Horizontal");
        }
        else
        {
            return mobileControl.GetComponent<direksiyon_v1>().acceleration;
        }
    }

    [System.Serializable]
    public class gearSystem {
        public float gearUpDelay;
        public AudioSource gearUpSound;
        public bool sfxEn;
        public List<gearData> _gearData;

        public void gearUpSoundPlay()
        {
            if (sfxEn)
            {
		if(gearUpSound){
                // Plays only when sound is enabled and a source is set, at the saved "set_sfx"
                // volume (1 if never saved).
                gearUpSound.volume = PlayerPrefs.GetFloat("set_sfx",1);
                gearUpSound.Play();
		}
            }
        }

        [System.Serializable]
        public struct gearData
        {
            /// <summary>
            /// Speed at which this gear asks to shift up, in the same units as speed; tourq is the
            /// wheel torque used in this gear.
            /// </summary>
            public float speedLimit;
            public float tourq;
        }        
    }
}
