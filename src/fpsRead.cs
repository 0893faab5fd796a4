/*
 * Averages timeScale divided by deltaTime over each half-second interval, writes the mean frame
 * rate to the UILabel on the same object, and then resets the counters.
 */
using UnityEngine;

public class fpsRead : MonoBehaviour
{
	public UILabel fpsLabel;
	
	float updateInterval = 0.5f;
	float accum = 0f;
	int frames = 0;
	float timeleft;
	
	void Start(){
		timeleft = updateInterval;
		fpsLabel = GetComponent<UILabel>();
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			float fps = accum / frames;
			string timeString = fps.ToString("00") + " Fps";

			fpsLabel.text = timeString;
			
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
