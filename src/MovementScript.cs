/*
 * Tap-to-jump control: a space release, mouse click or new touch resets the rigidbody's velocity
 * and adds a fixed force, with a rocket sound at a random volume. Any collision spawns the restart
 * screen.
 */
using UnityEngine;

public class MovementScript : MonoBehaviour {
	
	public Vector2 jumpForce = new Vector2(0f, 300f);
	public AudioClip rocketsound;
	private AudioSource source;
	private float volLowRange = .05f;
	private float volHighRange = .4f;
	private int lastTouchCount;
	
	public GameObject restartScreen;

	private void OnApplicationQuit()
	{
		GamePlayerPrefs.Save();
	}

	// Use this for initialization
	void Awake () {
		source = GetComponent<AudioSource>();
	}

	void Update () {	
		// Touch fires once, on the frame a finger comes down.
		if(Input.GetKeyUp("space") || Input.GetMouseButtonDown(0) || Input.touchCount>lastTouchCount)
		{
			float vol = Random.Range (volLowRange, volHighRange);
			source.PlayOneShot(rocketsound, vol);
			// Zeroing the velocity first makes every jump reach the same height, whatever the
			// current fall speed.
			GetComponent<Rigidbody>().velocity = Vector2.zero;
			GetComponent<Rigidbody>().AddForce(jumpForce);
		}
		// Kept so that only an increase in touches, meaning a new finger, triggers a jump.
		lastTouchCount = Input.touchCount;
	}
	
	void OnCollisionEnter (Collision other)
	{
		Die ();
	}
	
	void Die()
	{
		Instantiate(restartScreen);
	}
}
