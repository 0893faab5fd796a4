/*
 * Switches this object's AmplifyColorEffect on and off every two seconds, starting enabled,
 * through two methods that schedule each other with Invoke.
 */
using UnityEngine;

public class camEfectTestCode : MonoBehaviour
{

    AmplifyColorEffect amb;
    void Start()
    {
        amb = GetComponent<AmplifyColorEffect>();
        invokeOn();
    }
    

    void invokeOn()
    {
        amb.enabled = true;
        Invoke("invokeOff", 2f);
    }

    void invokeOff()
    {
        amb.enabled = false;
        Invoke("invokeOn", 2f);
    }
}
