/*
 * Every three seconds, checks whether each wheel in WheelsDedect touches the ground, and reports
 * changes through the static onWheelError event. Start adds the four BaseCarV2 wheels to the list.
 * A timer raises a flag off the main thread, and Update does the check. errorON and errorOFF make
 * each state report once until it changes: true when a wheel first loses contact, false when all
 * touch again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WheelErrorDedect : MonoBehaviour {
    
    //Delegate Definition
    public delegate void OnWheelError(bool error);
    public static event OnWheelError onWheelError;

    [HeaderAttribute("Wheels")]
    public List<WheelV2> WheelsDedect;
    System.Timers.Timer dedectTimer;
    
    bool dedect = false;
    bool errorON = false;
    bool errorOFF = false;
	void Start()
	{
        BaseCarV2 bscr = GetComponent<BaseCarV2>();
        WheelsDedect.Add(bscr.FL);
        WheelsDedect.Add(bscr.FR);
        WheelsDedect.Add(bscr.RL);
        WheelsDedect.Add(bscr.RR);
        
	}
    void OnEnable()
    {
        dedectTimer = new System.Timers.Timer();
        dedectTimer.Elapsed += new System.Timers.ElapsedEventHandler(DedectTimer_Elapsed);
        dedectTimer.Interval = 3000;
        dedectTimer.Start();
    }
    void OnDisable()
    {
        dedectTimer.Stop();
        dedectTimer.Dispose();
    }

    void DedectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        dedect = true;
    }
	// Update is called once per frame
	void Update () {

        if (dedect)
        {
            bool error = false;
            dedect = false;
            // A single wheel without ground contact is enough to count as an error.
            for (int i = 0; i != WheelsDedect.Count; i++)
            {
                if (!WheelsDedect[i].colset)
                    error = true;
            }

            if (error)
            {
                // Without a subscriber the state flags stay unchanged, so a later subscriber still
                // gets the current state on the next check.
                if (onWheelError != null && !errorON)
                {
                    errorON = true;
                    errorOFF = false;
                    onWheelError(true);
                }
            }
            else {
                if (onWheelError != null && !errorOFF)
                {
                    errorOFF = true;
                    errorON = false;
                    onWheelError(false);
                }
            }

        }
	}
}
