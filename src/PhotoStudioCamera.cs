/*
 * Runs the photo studio screen. Each frame it eases the handlebars, the motorcycle spawner
 * container and the avatar toward yaw angles set by three sliders, and it shows or hides the
 * avatar to match a toggle. Button handlers keep at most one rotation popup open, toggle the
 * settings menu and the grid, and take screenshots. For a capture the UI container is hidden and a
 * logo shown, then after 0.1 seconds both are restored, along with the grid if it was on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PhotoStudioCamera : MonoBehaviour
{
	public Slider steeringSlider;
	public Slider spawnerRotator; //these two sliders (this and the following one) deal with in-game objects
	public Slider avatarRotator;
	public Toggle avatarToggle;
	public GameObject avatarContainer;
	public GameObject settingsMenu;
	public GameObject humanRotatePopup;
	public GameObject motoRotatePopUp;
	public GameObject steeringRotatePopup;
	public GameObject grid;
	public Transform steeringTransform;
	public Quaternion steeringTarget;
	public float zAngle;
	public float zAngleGlobal;

	public Transform spawnerTransform;
	public Transform avatarRotatorTransform;

	public GameObject disableContainer;
	public GameObject logo;

	public AudioClip cameraSound;


	// Use this for initialization
	void Start ()
	{
		// Uses the first child of the object tagged SteeringHead and finds the spawner container
		// by name, so both must exist in the scene when Start runs.
		steeringTransform = GameObject.FindWithTag("SteeringHead").transform.GetChild(0);
		zAngle = 0.0f;
		zAngleGlobal = 0.0f;
		spawnerTransform = GameObject.Find("motoSpawnerContainer").transform;
		settingsMenu.SetActive(false);
		grid.SetActive(false);
		CloseLeftPopups();
		logo.SetActive(false);

	}
	
	// Update is called once per frame
	void Update ()
	{
		//STEERING & HANDLEBARS
		Quaternion steeringRotation = Quaternion.Euler(steeringTransform.localRotation.eulerAngles.x, steeringSlider.value, steeringTransform.localRotation.eulerAngles.z);
		// Only yaw comes from the slider; x and z are kept. Slerp with t = deltaTime*2 closes a
		// fraction of the remaining angle each frame, so at 60 fps about 3% of the gap closes per
		// frame. The steering eases twice as fast as the bike and the avatar.
		steeringTransform.localRotation = Quaternion.Slerp(steeringTransform.localRotation, steeringRotation, Time.deltaTime * 2.0f);
		
		//MOTO
		Quaternion motoRotation = Quaternion.Euler(spawnerTransform.localRotation.eulerAngles.x, spawnerRotator.value, spawnerTransform.localRotation.eulerAngles.z);
		spawnerTransform.localRotation = Quaternion.Slerp(spawnerTransform.localRotation, motoRotation, Time.deltaTime);

		//AVATAR
		Quaternion avatarRotation = Quaternion.Euler(avatarRotatorTransform.localRotation.eulerAngles.x, avatarRotator.value, avatarRotatorTransform.localRotation.eulerAngles.z);
		avatarRotatorTransform.localRotation = Quaternion.Slerp(avatarRotatorTransform.localRotation, avatarRotation, Time.deltaTime);

		//AVATAR TOGGLE
		if (avatarToggle.isOn && !avatarContainer.activeSelf)
		{
			// The activeSelf checks mean the state changes only on a mismatch. The avatar's
			// rotation slider is usable only while the avatar is shown.
			avatarContainer.SetActive(true);
			avatarRotator.interactable = true;
		}
		else if (!avatarToggle.isOn && avatarContainer.activeSelf)
		{
			avatarContainer.SetActive(false);
			avatarRotator.interactable = false;
		}
	}

	public void CloseLeftPopups()
	{
		humanRotatePopup.SetActive(false);
		motoRotatePopUp.SetActive(false);
		steeringRotatePopup.SetActive(false);
	}

	public void SettingsToggle()
	{
		if (settingsMenu.activeSelf) SettingsClose();
		else settingsMenu.SetActive(true);
	}

	public void SettingsClose()
	{
		settingsMenu.SetActive (false);
		humanRotatePopup.SetActive(false);
		motoRotatePopUp.SetActive(false);
		steeringRotatePopup.SetActive(false);
	}

	public void HumanRotateToggle()
	{
		// Opening one popup closes the other two, so at most one is ever open; clicking an open
		// popup's button closes it.
		if (humanRotatePopup.activeSelf) humanRotatePopup.SetActive(false);
		else 
		{
			humanRotatePopup.SetActive(true);
			motoRotatePopUp.SetActive(false);
			steeringRotatePopup.SetActive(false);
		}
	}

	public void MotoRotateToggle()
	{
		if (motoRotatePopUp.activeSelf) motoRotatePopUp.SetActive(false);
		else 
		{
			humanRotatePopup.SetActive(false);
			motoRotatePopUp.SetActive(true);
			steeringRotatePopup.SetActive(false);
		}
	}

	public void SteeringRotateToggle()
	{
		if (steeringRotatePopup.activeSelf) steeringRotatePopup.SetActive(false);
		else 
		{
			humanRotatePopup.SetActive(false);
			motoRotatePopUp.SetActive(false);
			steeringRotatePopup.SetActive(true);
		}
	}

	public void GridToggle()
	{
		// Showing or hiding the grid also closes any open rotation popup.
		CloseLeftPopups();
		if (grid.activeSelf) grid.SetActive(false);
		else grid.SetActive(true);
	}

	public void TakeScreenShot()
	{

		StartCoroutine(TakeDelayedScreenShot());
		// The coroutine runs up to its first yield before returning, so the screenshot call
		// happens before this sound starts.
		gameManagerSingleton.Instance.PlayAudioControlled(cameraSound, 1, 1);
	}

	public IEnumerator TakeDelayedScreenShot ()
    {
        bool gridOn = false;
        // Records the grid state so it can be restored after the capture.
        if (grid.activeSelf) gridOn = true;

        disableContainer.SetActive (false);
        logo.SetActive (true);
        grid.SetActive (false);
		ScreenshotManager.SaveScreenshot("CafeRacer", "Cafe Racer Photos", "jpg");
        // The UI stays hidden and the logo shown for 0.1 seconds after the save call, then both
        // are put back.
        yield return new WaitForSeconds (0.1f);
        logo.SetActive (false);
        disableContainer.SetActive (true);
        if (gridOn) grid.SetActive(true);
    }

}
