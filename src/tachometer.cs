/*
 * Turns a rev counter needle in proportion to smoothed engine revs, reading the maximum from the
 * motorcycle's stats at a fixed child path.
 */
using UnityEngine;

public class tachometer : MonoBehaviour {

    public float maxRevs;
    public float currentRevs;
    public float previousRevs;

    public GameObject motoControl;
    public MotorycleInputScript motorcycleInputScript;

    private bool gotScript;

    public Transform speedo;

    public float maxRotation = 270;

	// Use this for initialization
	void Start () {
        if (gameManagerSingleton.Instance.gameLevel) {
            gotScript = true;

            motoControl = GameObject.Find("MotorcycleControlPrefab");

            motorcycleInputScript = motoControl.GetComponent<MotorycleInputScript>();

            maxRevs = motoControl.transform.GetChild(0).transform.GetChild(0).transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<motoStatsScript>().motoMaxRevs;
            previousRevs = motorcycleInputScript.currentRevs;

            if (previousRevs == 0) {
                // Starting from zero revs, the value is seeded at 600, so the first average starts
                // from 600 rather than 0.
                previousRevs = 600;
            }
        }
        
	}
	
	// Update is called once per frame
	void Update () {
        if (gotScript) {
            currentRevs = motorcycleInputScript.currentRevs;

            // Each frame averages the current and previous revs, which halves the gap: previous
            // 600 and current 1000 give 800, then 900. With maxRevs 8000, 800 revs turns the
            // needle 27 degrees.
            speedo.localRotation = Quaternion.Euler(0, ((((currentRevs + previousRevs) / 2) / maxRevs) * maxRotation), 0);

            previousRevs = ((currentRevs + previousRevs) / 2);
        }
        
		
	}
}
