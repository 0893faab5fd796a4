using UnityEngine;

/// <summary>
/// Chase camera that stays distance behind and height above the target, with damped yaw and height.
/// The target needs a Rigidbody.
/// </summary>
public class SmoothFollow : MonoBehaviour {

	// The target we are following
	public Transform target;
	private bool isStart = false;
    private Rigidbody parentRigidbody;
    public bool onstart = false;
    // The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

    [HeaderAttribute("Smart Camera")]
    public bool enSmartCam = false;
    [HeaderAttribute("DEBUG")]
    public float leftright = 0;
    private float tempRotation = 0;
	public void _SetTarget(Transform _target){
		target = _target;
		isStart = true;
        // LateUpdate reads this Rigidbody's velocity, so the target must have one.
        parentRigidbody = target.GetComponent<Rigidbody>();
	}

    void Awake()
    {
        // Keeps the configured damping so SetSmartCam can restore it.
        tempRotation = rotationDamping;
    }
	void Start () {
       
        if (onstart || target)
        {
            isStart = true;
            parentRigidbody = target.GetComponent<Rigidbody>();
        }
	}

    public void onFinish()
    {
        Invoke("onFinishInvoke", 3);
    }


    public void SetSmartCam(bool state)
    {
        if (!enSmartCam)
            return;
        // Near-zero damping nearly freezes the camera's yaw. Passing true restores the Awake
        // value. Nothing changes unless enSmartCam is set.
        if (!state)
            rotationDamping = 0.001f;
        else
            rotationDamping = tempRotation;
    }
	// Update is called once per frame
	void LateUpdate () {
        
        if (!target)
            return;
        
        // leftright adds a yaw offset for side views.
        float wantedRotationAngle = target.eulerAngles.y + leftright;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        transform.position = target.position;
        // The distance grows with speed: at 20 m/s the camera sits 1.8 units further back.
        transform.position -= currentRotation * Vector3.forward * (distance + (parentRigidbody.velocity.magnitude* 0.09f));

        // Set the height of the camera
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        // Always look at the target
        transform.LookAt(target);
        
	}
}
