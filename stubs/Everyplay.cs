// Stand-in for the Everyplay recording SDK: recording is supported and only its state is kept.
using System.Collections.Generic;
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();

	/// <summary>
	/// Never raised here, unlike the Everyplay SDK, which raises it once it knows whether recording
	/// can start.
	/// </summary>
	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;

	public static Dictionary<string, object> Metadata = new Dictionary<string, object>();

	static bool recording = false;
	static bool paused = false;

	public static bool IsSupported()
	{
		return true;
	}

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static bool IsPaused()
	{
		return paused;
	}

	public static void StartRecording()
	{
		recording = true;
		paused = false;
		if (RecordingStarted != null)
			RecordingStarted();
	}

	public static void StopRecording()
	{
		if (!recording)
			return;
		recording = false;
		paused = false;
		if (RecordingStopped != null)
			RecordingStopped();
	}

	public static void PauseRecording()
	{
		if (recording)
			paused = true;
	}

	public static void ResumeRecording()
	{
		paused = false;
	}

	public static void SetMetadata(string key, object val)
	{
		Metadata[key] = val;
	}

	public static void ShowSharingModal()
	{
		Debug.Log("Everyplay: sharing modal (nothing to share on this machine)");
	}
}
