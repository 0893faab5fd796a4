/*
 * Opens or closes the pause panel, first telling any OpenClosePause subscribers, and sets
 * Time.timeScale to 0 while paused and back to 1.
 */
using UnityEngine;

public class pausePanel : MonoBehaviour {

	public delegate void OpenClose(bool status);
	public static event OpenClose OpenClosePause;

	public GameObject panel;

	public void open(){
		if (OpenClosePause != null)
			OpenClosePause (true);

		panel.SetActive (true);
		Time.timeScale = 0;
	}

	public void close(){
		if (OpenClosePause != null)
			OpenClosePause (false);

		panel.SetActive (false);
		Time.timeScale = 1;
	}
}
