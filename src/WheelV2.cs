/*
 * Drives the visible wheel from its WheelCollider on each physics step. FixedUpdate saves ground
 * contact in colset for WheelErrorDedect and turns the mesh by the collider's rpm. For rear
 * wheels, it switches to a fixed fast spin with the spin material once rpm times sideways slip
 * exceeds 80. susTest then places the mesh and disk on the ground below the collider, and front
 * disks also turn by 80 percent of the steer angle. Start takes the mesh, disk and body from rW,
 * replacing inspector values.
 */
using UnityEngine;

public class WheelV2 : MonoBehaviour 
{
    public bool debugis = false;
    public TextMesh debugTxt;

    [HeaderAttribute("Wheel Inputs")]
	public WheelCollider _wheelCollider;
    public WheelRimControl rW;
    public GameObject WHEELBODY;
    public enum WheelType
    {
        FL,
        FR,
        RL,
        RR
    };
	public WheelType wheelType;

    [HeaderAttribute("Break Disk")]
    public Transform disk;
	private Vector3 _center;

    float RotationValue; //Current value...
    float rotateSpeed;
	public Transform _wheelMesh;
    public Vector3 tempSus;

    [HeaderAttribute("")]
    public bool colset = false;
    
	void Start()
	{
        WHEELBODY = rW.gameObject;
        _wheelMesh = rW.inWheel;
        disk = rW.balata;
	}
	void FixedUpdate()
	{
        WheelHit hit;
        colset = _wheelCollider.GetGroundHit(out hit);

        if (wheelType == WheelType.RL || wheelType == WheelType.RR)
        {
            // Example: 300 rpm with 0.3 sideways slip gives 90, which is above 80, so the wheel
            // shows the spin effect. Negative rpm never passes this test.
            if (_wheelCollider.rpm * Mathf.Abs(hit.sidewaysSlip) > 80f)
            {
                RotationValue = 900f * Time.deltaTime;
                _wheelMesh.transform.rotation *= Quaternion.Euler(RotationValue, 0, 0);
                OnSpin();
            }
            else {
                // rpm times 6 turns revolutions per minute into degrees per second (360 / 60),
                // then scales by the step time.
                RotationValue = _wheelCollider.rpm * 6f * Time.deltaTime;
                _wheelMesh.transform.rotation *= Quaternion.Euler(RotationValue, 0, 0);
                OffSpin();
            }
        }
        else {
            RotationValue = _wheelCollider.rpm * 6f * Time.deltaTime;
            _wheelMesh.transform.rotation *= Quaternion.Euler(RotationValue, 0, 0);
        }

        _center = _wheelCollider.transform.TransformPoint(_wheelCollider.center);
        Vector3 pos = susTest(_wheelCollider,_wheelMesh,_center);
        _wheelMesh.position = pos;
	    if(wheelType == WheelType.RL || wheelType == WheelType.RR)
	    {
            if(disk)
                disk.position = pos;
	    }
	    else {
            if(disk){
                disk.position = pos;
                disk.rotation = _wheelCollider.transform.rotation * Quaternion.Euler(0,_wheelCollider.steerAngle*0.8f,0);
            }

	    }
	}
    public Vector3 susTest(WheelCollider Wheel, Transform WheelMesh, Vector3 coll){
        RaycastHit wheelHit;
        // Casts down the wheel's up axis only as far as suspension travel plus radius, on the
        // ground layer only. A hit puts the wheel centre one radius above the contact point;
        // otherwise the wheel hangs at full suspension length.
        if (Physics.Raycast(coll, -Wheel.transform.up, out wheelHit, Wheel.suspensionDistance + Wheel.radius, LayerMask.GetMask("ground")))
        {
            return (wheelHit.point + Wheel.transform.up * Wheel.radius);
        }
        else {
            return (coll - Wheel.transform.up * Wheel.suspensionDistance);
        }

    }

    public void HardBreak(bool status)
    {
    
    }

    public void setTourq(float tourq)
    {
        _wheelCollider.motorTorque = tourq;
    }


    void OnSpin()
    {
        rW.OnSpin();
    }

    void OffSpin()
    {
        rW.OffSpin();
    }
}
