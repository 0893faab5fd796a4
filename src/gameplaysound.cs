using UnityEngine;

public class gameplaysound : MonoBehaviour {

	public AudioSource music;

	void Awake () {
		// A copy that a reloaded level brings is destroyed; the one already kept plays on.
		GameObject kept = GameObject.Find ("GamePlaySound");
		if (kept != null && kept != transform.gameObject) {
			DestroyImmediate (transform.gameObject);
			return;
		}
		// Kept across scene loads and renamed so finish.click_garage can find and destroy it.
		DontDestroyOnLoad (transform.gameObject);
		transform.gameObject.name = "GamePlaySound";
	}
	
	void Start () {
		// A copy already playing keeps playing, whatever the music setting.
		if (!music.isPlaying) {
			if (MyPrefab.getMusicState () == 1) {
				music.Play ();
			} else {
				music.Stop ();
			}
		}
	}
}
