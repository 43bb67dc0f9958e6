/*
 * Controls the hospital menu's buttons and scene changes. In the "Hospital" scene every child
 * button starts disabled and greyed. Leaderboard later calls EnableHospitalButtons and,
 * separately, EnableShareButton, so the share button stays locked until its own call. The restart,
 * main menu and showroom handlers reset time scale and audio pause, then fade out and load a
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HospitalScript : MonoBehaviour {

	public Button[] hospitalButtons;
	public Text[] hospitalButtonsText;
	public Color hospitalButtonsOriginalColor;
	public Color hospitalButtonsDisabledColor;
	public bool buttonsDisabled;

	void Awake () {
		//get all the buttons in children
		hospitalButtons = transform.GetComponentsInChildren<Button> ();
		//get text mesh components
		hospitalButtonsText = transform.GetComponentsInChildren<Text> ();
		// Disabling in Awake greys the buttons before the first frame.
		if (Application.loadedLevelName == "Hospital") {
			DisableHospitalButtons ();
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	public void DisableHospitalButtons(){
		foreach (Button button in hospitalButtons) {
			button.interactable = false;
		}
		foreach (Text textMesh in hospitalButtonsText) {
			// Texts named "Title" keep their colour in every method here.
			if (textMesh.gameObject.name != "Title"){
				textMesh.color = hospitalButtonsDisabledColor;
			}
		} 
		buttonsDisabled = true;
	}

	public void EnableHospitalButtons(){
		foreach (Button button in hospitalButtons) {
			// "Empty Button" is never enabled, and "Share Button" waits for EnableShareButton.
			if (button.gameObject.name != "Empty Button" && button.gameObject.name != "Share Button"){
				button.interactable = true;
			}
		}
		foreach (Text textMesh in hospitalButtonsText) {
			if (textMesh.gameObject.name != "Title" && textMesh.gameObject.name != "Share Button Text"){
				textMesh.color = hospitalButtonsOriginalColor;
			}
		} 
		buttonsDisabled = false;
	}

	public void EnableShareButton() {
		foreach (Button button in hospitalButtons) {
			if (button.gameObject.name == "Share Button"){
				button.interactable = true;
			}
		}
		foreach (Text textMesh in hospitalButtonsText) {
			if (textMesh.gameObject.name == "Share Button Text"){
				textMesh.color = hospitalButtonsOriginalColor;
			}
		} 
	}

	public void restartLevel () {
		// Time scale is restored before the fade because WaitForSeconds counts scaled time; at a
		// time scale of 0 the load would never happen.
		Time.timeScale = 1;
		AudioListener.pause = false;
		gameManagerSingleton.Instance.gameLevel = true;

		// Only the two Thunderstorm track names turn rain on for the reloaded track.
		if (gameManagerSingleton.Instance.trackName == "Thunderstorm" || gameManagerSingleton.Instance.trackName == "Thunderstorm two way") {
			gameManagerSingleton.Instance.isRaining = true;
		} else {
			gameManagerSingleton.Instance.isRaining = false;
		}

		StartCoroutine (WaitAndLoad (gameManagerSingleton.Instance.trackLevelID));
	}

	IEnumerator WaitAndLoad(int level){
		//fade out
		float fadeTime = GameObject.Find ("FPSandFadeContainer").GetComponent<fadeScript> ().BeginFade (1);
		// BeginFade returns how long the fade lasts, so the load starts once the screen has fully
		// faded.
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel(level);
	}

	public void MainMenu(){
		Time.timeScale = 1;
		AudioListener.pause = false; 
		StartCoroutine (WaitAndLoad (0));
	}

	public void Showroom(){
		// A paused or active recording is stopped before leaving for scene 2.
		if (Everyplay.IsRecordingSupported()) {
			if (Everyplay.IsPaused() == true || Everyplay.IsRecording() == true){
				Everyplay.StopRecording();
			}
		}
		Time.timeScale = 1;
		AudioListener.pause = false;
		StartCoroutine (WaitAndLoad (2));	
	}
}
