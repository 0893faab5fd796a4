using UnityEngine;

/// <summary>
/// Lowers the sideways stiffness of this object's WheelCollider as sideways slip grows, so grip
/// falls off during drifts.
/// </summary>
public class StiffnessControl : MonoBehaviour
{
    [HeaderAttribute("StiffFactor")]
    public float StiffMin;
    public float StiffMax;
    public float StiffFactor;

    [HeaderAttribute("Asymptote")]
    public float AsymMin; //Asymbit Value Mini
    public float AsymMax; //Asymbit Value Max
    public float AsymFactor;

    private WheelCollider wheelColl; //Bound To Specific Wheel
    private WheelFrictionCurve sidewaysFriction;
    private float slip;
    
    WheelHit wheelHit;

    void Start()
    {
        wheelColl = GetComponent<WheelCollider>();
        // WheelFrictionCurve is a struct, so this copy must be assigned back to the collider every
        // step.
        sidewaysFriction = wheelColl.sidewaysFriction;
    }

    void FixedUpdate() //Slip Update
    {
        wheelColl.GetGroundHit(out wheelHit);

        //Calculating Sideways Slip
        slip = Mathf.Abs(wheelHit.sidewaysSlip);

        // Zero slip divides to infinity, which the clamp turns into StiffMax. Example: StiffFactor
        // 1 and slip 0.5 give 2 before the clamp.
        float calculatedStiff = StiffFactor / slip;
        calculatedStiff = Mathf.Clamp(calculatedStiff, StiffMin, StiffMax);
        //Assigning Stiff Value... Stiff Is Inversely Proportional To Sideways Slip...
        sidewaysFriction.stiffness = Mathf.Lerp(sidewaysFriction.stiffness, calculatedStiff, Time.deltaTime * 10f);

        //Setting Asymptote Value...

        float asymptotevalue = AsymFactor / slip;
        // Unlike stiffness, the asymptote is applied at once without smoothing.
        sidewaysFriction.asymptoteValue = Mathf.Clamp(asymptotevalue, AsymMin, AsymMax);

        //Update Sideways Wheel Friction
        wheelColl.sidewaysFriction = sidewaysFriction;
    }
}
