/*
 * Restores a camera style index, zoom and angle from PlayerPrefs on start, applies zoom and angle
 * to the camKit on the object named CAMKIT, and raises the static camera-select event with the
 * style index plus one. The slider and popup callbacks save each new value back to PlayerPrefs and
 * re-apply it, so the next start reproduces the last choice. open and close raise an instance
 * event and swap the panel against the button, control and view panels.
 */
using UnityEngine;

public class camSettingPanel : MonoBehaviour {
	
	public delegate void OpenCloseCamSetting(bool status);
	public event OpenCloseCamSetting _OpenCloseCamSetting;

	public delegate void ChangeCamSelect(int camno);
	public static event ChangeCamSelect _changeCamSelect;



	public UIPopupList styleSelect;
	public UISlider zoomSlider;
	public UISlider angleSlider;

	[Header("GUI items")]
	public GameObject panel;
	public GameObject camButton;
	public GameObject controlPanel;
	public GameObject viewPanel;

	[Header("Run time link CamKit")]
	public camKit CamKit;

	void Start ()
	{
		CamKit = GameObject.Find ("CAMKIT").GetComponent<camKit> ();

		styleSelect.value = styleSelect.items [PlayerPrefs.GetInt ("CMSTYL", 0)];

		zoomSlider.value = PlayerPrefs.GetFloat ("zoom",0.4768945f);
		angleSlider.value = PlayerPrefs.GetFloat ("angle",0.1682466f);

		ZoomChange (PlayerPrefs.GetFloat ("zoom",0.4768945f));
		AngleChange (PlayerPrefs.GetFloat ("angle",0.1682466f));

		if (_changeCamSelect != null)
						_changeCamSelect (PlayerPrefs.GetInt ("CMSTYL", 0) + 1);
	}

	public void ComboChange (string value)
	{
		// Stores the index of the matching item; if nothing matches, the stored index is unchanged
		// and the event still fires with it.
		for (int a=0; a!=styleSelect.items.Count; a++) {
				
			if (value == styleSelect.items [a]) {
				PlayerPrefs.SetInt ("CMSTYL", a);
			}
		}
		if (_changeCamSelect != null)
			_changeCamSelect (PlayerPrefs.GetInt ("CMSTYL", 0) + 1);
	}

	public void ZoomChange (float value)
	{
		PlayerPrefs.SetFloat ("zoom", value);
		// Maps the 0..1 slider onto a zoom of 4 to 6.5; for example 0.4 gives 4 + 1.0 = 5.
		CamKit.Zoom = 4f + (value * 2.5f);
	}

	public void AngleChange (float value)
	{
		PlayerPrefs.SetFloat ("angle", value);
		// Angle spans 1 to 6.5; for example 0.2 gives 1 + 1.1 = 2.1.
		CamKit.Angle = 1f + (value * 5.5f);
	}

	public void close ()
	{
		if (_OpenCloseCamSetting != null)
						_OpenCloseCamSetting (false);

		panel.SetActive (false);
		camButton.SetActive (true);
		controlPanel.SetActive (true);
		viewPanel.SetActive (true);
	}

	public void open ()
	{
		if (_OpenCloseCamSetting != null)
						_OpenCloseCamSetting (true);

		panel.SetActive (true);
		camButton.SetActive (false);
		controlPanel.SetActive (false);
		viewPanel.SetActive (false);
	}


}
