// Stand-in for the ScreenshotManager plug-in (and its DemoScript component): saves the screen capture under persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public class ScreenshotManager : MonoBehaviour
{
	// screenArea is not used: the capture is always the whole screen.
	public static void SaveScreenshot(string fileName, string albumName = "MyScreenshots", string fileType = "jpg", Rect screenArea = default(Rect))
	{
		string folder = Path.Combine(Application.persistentDataPath, albumName);
		Directory.CreateDirectory(folder);
		string time = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
		Application.CaptureScreenshot(Path.Combine(folder, fileName + "_" + time + "." + fileType), 1);
	}
}

public class DemoScript : MonoBehaviour
{
}
