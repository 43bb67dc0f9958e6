/*
 * Saves screenshots in two ways. Pressing "2" renders the attached camera off-screen at resWidth
 * by resHeight and writes a PNG under persistentDataPath. Pressing "l", or calling TakeHiResShot,
 * starts a coroutine on every platform but Android that captures the screen at imageSizeMultiplier
 * times its resolution. That coroutine clears the request flag, plays the attached audio if there
 * is any, re-shows the tagged GUI and hides the first two children of the watermark object.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class HiResScreenShots : MonoBehaviour
{
	public int resWidth = 3840; 
	public int resHeight = 2160;
	public int imageSizeMultiplier = 3;
	private bool takeHiResShot = false;
	public string Screen_Shot_File_Name = "";

	public GameObject gGUI;
	public GameObject gWaterMark;

	/// <summary>
	/// For example, 3840 and 2160 give persistentDataPath + "/screen_3840x2160_" + the current
	/// timestamp + ".png", so two shots taken in the same second get the same name.
	/// </summary>
	public static string ScreenShotName(int width, int height) {
		return string.Format("{0}/screen_{1}x{2}_{3}.png", 
			Application.persistentDataPath,
			width, height, 
			System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	public static string ScreenShotName2(string name1, string name2) {
		return string.Format("{0}/screen_{1}x{2}_{3}.png", 
			Application.dataPath,
			name1, name2, 
			System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	void Start () {
		gGUI = GameObject.FindGameObjectWithTag("GUI");
		gWaterMark = GameObject.FindGameObjectWithTag("WaterMark");
	}

	public void TakeHiResShot() {
		takeHiResShot = true;
	}

	void Update()
	{
		if (Input.GetKeyDown("2")){
			RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
			camera.targetTexture = rt;
			Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
			camera.Render();
			// ReadPixels copies from the active render texture, so rt must be active here and the
			// camera must already have rendered into it.
			RenderTexture.active = rt;
			screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
			camera.targetTexture = null;
			RenderTexture.active = null; // added to avoid errors
			Destroy(rt);
			byte[] bytes = screenShot.EncodeToPNG();
			Destroy(screenShot);
			string filename = ScreenShotName(resWidth, resHeight);
			File.WriteAllBytes(filename, bytes);
			Debug.Log(string.Format("Took screenshot to: {0}", filename));
			takeHiResShot = false;

		}

		if ((Input.GetKeyDown ("l") || takeHiResShot) && Application.platform != RuntimePlatform.Android) 
		{
			StartCoroutine(ScreenCapture());
		}
	}

	IEnumerator ScreenCapture () {
		// The timestamp is taken when the capture is requested, before the wait. With a multiplier
		// of 3, a 1920x1080 screen saves as 5760x3240.
		Screen_Shot_File_Name = "../cafescreenshots/"+ System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") +".png";
		// We should only read the screen buffer after rendering is complete
		yield return new WaitForEndOfFrame ();
		
		// Do Screen Capture
		Application.CaptureScreenshot (Screen_Shot_File_Name, this.imageSizeMultiplier);

		// Play Sound
		if (this.audio != null) {
			this.audio.Play ();
		}

		takeHiResShot = false;

		if (gGUI != null){
			gGUI.SetActive(true);
			// This assumes gWaterMark was found and has at least two children, because only gGUI
			// is null-checked.
			gWaterMark.transform.GetChild(0).gameObject.SetActive(false);
			gWaterMark.transform.GetChild(1).gameObject.SetActive(false);
		}
	}	
}
