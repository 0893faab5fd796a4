/*
 * Swaps the rim and wheel body materials between a spin material and a normal one. spinOnOff
 * tracks the current state, so repeated OnSpin or OffSpin calls assign materials only on a change.
 * EnableSpin set to false blocks both swaps. WheelV2 reads inWheel and balata.
 */
using UnityEngine;

public class WheelRimControl : MonoBehaviour {

    [HeaderAttribute("Wheel Items")]
    public Transform inWheel;
    public Transform balata;

    [HeaderAttribute("Spin Setting")]
    public GameObject rimObj;
    public GameObject wheelBody;
    public Material spinOn;
    public Material spinOff;
    private bool spinOnOff = false;
    public bool EnableSpin = true;
    
    public void OnSpin()
    {
        if (!EnableSpin)
            return;
        if (!spinOnOff)
        {
            spinOnOff = true;
            rimObj.renderer.material = spinOn;
            wheelBody.renderer.material = spinOn;

        }
    }
    
    public void OffSpin()
    {
        if (!EnableSpin)
            return;
        if (spinOnOff)
        {
            spinOnOff = false;
            rimObj.renderer.material = spinOff;
            wheelBody.renderer.material = spinOff;
        }
    }
}
