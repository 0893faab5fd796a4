/*
 * Combines this object's children for static batching each time the object is enabled.
 */
using UnityEngine;

public class batchingUtl : MonoBehaviour 
{


    void OnEnable()
    {
        StaticBatchingUtility.Combine(gameObject);
    }
	
	
}
