/*
 * Moves the rear light to a marker on the current seat. SetRearLightPos searches the grandparent's
 * hierarchy for RearLightPos and SeatLightPos objects, prefers an active RearLightPos, and
 * otherwise shows the SeatLightPos light. It then places this object at originalRearLightPos plus
 * the local offsets of the marker and the marker's parent. SetRearLightPosOld does the same using
 * scene-wide lookups.
 */
using UnityEngine;

public class rearLightScript : MonoBehaviour {

    public GameObject rearLightPosGameObject;
    public GameObject seatLightPosGameObject;
    public GameObject rearLight;

    public Transform rearLightPos;
    public Transform secRearLightPos;

    public Vector3 newRearLightPos;
    public Vector3 originalRearLightPos;

    public bool gameLevel;




	void Awake () {


        gameLevel = gameManagerSingleton.Instance.gameLevel;
        rearLight = gameObject;
	}


    public void SetRearLightPos() {

        // GetComponentsInChildren skips inactive objects by default and includes the grandparent
        // itself; if a name repeats, the last match wins. Fields found by an earlier call stay set
        // when nothing matches now.
        Transform[] children = rearLight.transform.parent.transform.parent.GetComponentsInChildren<Transform>();
        foreach (Transform child in children) {
            if (child.gameObject.name == "RearLightPos") {
                rearLightPosGameObject = child.gameObject;
            }

            if (child.gameObject.name == "SeatLightPos") {
                seatLightPosGameObject = child.gameObject;
            }
        }

        // An inactive RearLightPos falls back to the seat marker, whose renderer and first child
        // are switched on. With neither marker, the light stays where it is.
        if (rearLightPosGameObject == null || !rearLightPosGameObject.activeInHierarchy) {

            if (seatLightPosGameObject == null) {
                return;
            } else {
                rearLightPos = seatLightPosGameObject.transform;
                rearLightPos.GetComponent<Renderer>().enabled = true;
                rearLightPos.GetChild(0).transform.gameObject.SetActive(true);
            }

        } else {
            rearLightPos = rearLightPosGameObject.transform;
            seatLightPosGameObject.GetComponent<Renderer>().enabled = false;
            seatLightPosGameObject.transform.GetChild(0).transform.gameObject.SetActive(false);

        }

        // Example: original (0, 0.1, 0), marker local (0, 0, -0.3) and marker parent local (0,
        // 0.5, 0) give (0, 0.6, -0.3).
        newRearLightPos = originalRearLightPos + rearLightPos.localPosition + rearLightPos.parent.transform.localPosition;

        gameObject.transform.localPosition = newRearLightPos;

        transform.localRotation = rearLightPos.localRotation;
    }

    public void SetRearLightPosOld() {

        // GameObject.Find returns only active objects, and it searches the whole scene rather than
        // only this seat.
        rearLightPosGameObject = GameObject.Find("RearLightPos");
        seatLightPosGameObject = GameObject.Find("SeatLightPos");

        if (rearLightPosGameObject == null) {

            if (seatLightPosGameObject == null) {
                Debug.Log("No secondary rear light positioner available in this seat");
                return;
            } else {
                rearLightPos = seatLightPosGameObject.transform;
                rearLightPos.GetComponent<Renderer>().enabled = true;
                rearLightPos.GetChild(0).transform.gameObject.SetActive(true);
            }

        } else {
            rearLightPos = rearLightPosGameObject.transform;

            seatLightPosGameObject.GetComponent<Renderer>().enabled = false;
            seatLightPosGameObject.transform.GetChild(0).transform.gameObject.SetActive(false);
        }



        newRearLightPos = originalRearLightPos + rearLightPos.localPosition + rearLightPos.parent.transform.localPosition;

        gameObject.transform.localPosition = newRearLightPos;

        transform.localRotation = rearLightPos.localRotation;

    }
}
