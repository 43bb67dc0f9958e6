/*
 * Moves a bike mirror each frame so it follows a handlebar marker. It finds a "MirrorPos" or
 * "GripEndMirrorPos" transform under its great-grandparent and adds that marker's local offset,
 * with y and z swapped, to the position stored in Awake. For grip-end mirrors it also copies the
 * marker's rotation, mirrored for the right side.
 */
using UnityEngine;

public class MirrorScript : MonoBehaviour {
	public bool leftMirror = true;

	public bool gripEndMirror;

	public Transform handlebarMirrorPos;
	public Vector3 newMirrorPos;
	public Vector3 originalMirrorPos;

	public bool recheck;

	bool gameLevel; 
	GameObject thisMirror;

	void Awake () {
		thisMirror = this.gameObject;
		// Stored once so that offsets are added to a fixed base and do not build up across frames.
		originalMirrorPos = this.transform.localPosition;
		gameLevel = gameManagerSingleton.Instance.gameLevel;
	}
	// Update is called once per frame
	void Update () {

		SetMirrorPos ();
	}

	//set mirror postion to simulate mirrors moving with handlebars
	public void SetMirrorPos () {
		// The mirror needs at least three ancestors. The last child with the matching name wins,
		// and if none matches, the previous handlebarMirrorPos is reused.
		Transform[] allChildren = thisMirror.transform.parent.transform.parent.transform.parent.GetComponentsInChildren<Transform> ();

		if(!gripEndMirror) {
			foreach (Transform child in allChildren) {
				if (child.gameObject.name == "MirrorPos") {
					handlebarMirrorPos = child;
				}
			}
		} else {
			foreach (Transform child in allChildren) {
				if (child.gameObject.name == "GripEndMirrorPos") {
					handlebarMirrorPos = child;
				}
			}
		}
		
		if (leftMirror) {
			// For example, base (0.1, 0.2, 0.3) and marker (0.01, 0.02, 0.03) give (0.11, 0.17,
			// 0.32) on the left, since the marker's z is subtracted, and (0.11, 0.23, 0.32) on the
			// right.
			newMirrorPos.x = originalMirrorPos.x + handlebarMirrorPos.localPosition.x;
			newMirrorPos.y = originalMirrorPos.y - handlebarMirrorPos.localPosition.z;
			newMirrorPos.z = originalMirrorPos.z + handlebarMirrorPos.localPosition.y;

			gameObject.transform.localPosition = newMirrorPos;
		}
		else {
			newMirrorPos.x = originalMirrorPos.x + handlebarMirrorPos.localPosition.x;
			newMirrorPos.y = originalMirrorPos.y + handlebarMirrorPos.localPosition.z;
			newMirrorPos.z = originalMirrorPos.z + handlebarMirrorPos.localPosition.y;

			gameObject.transform.localPosition = newMirrorPos;
		}

		if (gripEndMirror) {
			if (leftMirror) {
				gameObject.transform.localRotation = handlebarMirrorPos.localRotation;
			}
			else {
				// Negating the x and z Euler angles mirrors the rotation for the right side.
				gameObject.transform.localRotation = Quaternion.Euler (-handlebarMirrorPos.localEulerAngles.x, handlebarMirrorPos.localEulerAngles.y, -handlebarMirrorPos.localEulerAngles.z);
			}
		}
	}

	//sets mirror position using the first "MirrorPos" found in the scene
	public void SetMirrorPosOld (){
		// Uses the first "MirrorPos" found anywhere in the scene and leaves rotation unchanged.
		handlebarMirrorPos = GameObject.Find("MirrorPos").transform;
		
		if (leftMirror) {
			newMirrorPos.x = originalMirrorPos.x + handlebarMirrorPos.localPosition.x;
			newMirrorPos.y = originalMirrorPos.y - handlebarMirrorPos.localPosition.z;
			newMirrorPos.z = originalMirrorPos.z + handlebarMirrorPos.localPosition.y;

			gameObject.transform.localPosition = newMirrorPos;
		}
		else {
			newMirrorPos.x = originalMirrorPos.x + handlebarMirrorPos.localPosition.x;
			newMirrorPos.y = originalMirrorPos.y + handlebarMirrorPos.localPosition.z;
			newMirrorPos.z = originalMirrorPos.z + handlebarMirrorPos.localPosition.y;

			gameObject.transform.localPosition = newMirrorPos;
		}
	}
}
