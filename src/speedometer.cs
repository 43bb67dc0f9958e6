/*
 * Shows motorcycle speed either as a needle rotation or as text, with a distance readout in text
 * mode. Outside game levels nothing is read or updated.
 */
using UnityEngine;
using UnityEngine.UI;

public class speedometer : MonoBehaviour
{
    public bool analog = true;

    public float motorcyclespeed;
    public float maxSpeed;

    public GameObject motoControl;

    public bool gotScript = false;
    private MotorycleInputScript motorcycleInputScript;

    public Transform speedo;

    public Text speedoReading;
    public Text unitReading;
    public Text distanceReading;

    private float unitMultiplier;
    private string units;


    void Start()
    {

        if (gameManagerSingleton.Instance.gameLevel) {
            gotScript = true;
            motoControl = GameObject.Find("MotorcycleControlPrefab");
            motorcycleInputScript = motoControl.GetComponent<MotorycleInputScript>();
        }

        

        units = gameManagerSingleton.Instance.measuringUnitsText.text;

        // Any label other than exactly "Km/h" uses the kilometres-to-miles factor.
        if (units != null)
        {
            // switch to kmh
            if (units == "Km/h")
            {
                unitMultiplier = 1;
            }


            // switch to mph
            else
            {
                unitMultiplier = 0.621371f;
            }

            if (!analog)
            {
                unitReading.text = units;
            }
        }
    }

	// Update is called once per frame
	void Update () {
        if (gotScript) {
            maxSpeed = motorcycleInputScript.topSpeed * 1.2f;

            // The 3.6 factor converts metres per second to kilometres per hour; reverse speeds are
            // clamped to 0.
            motorcyclespeed = (motorcycleInputScript.speed * 3.6f);

            if (motorcyclespeed < 0) {
                motorcyclespeed = 0;
            }

            if (analog) {
                // The needle ignores unitMultiplier: at 90 with maxSpeed 180, it turns 135 of its
                // 270 degrees.
                speedo.localRotation = Quaternion.Euler(0, ((motorcyclespeed) / maxSpeed) * 270, 0);
            } else {
                // Speed is shown as a whole number and distance with one decimal, both in the
                // chosen units.
                speedoReading.text = "" + (motorcyclespeed * unitMultiplier).ToString("0");
                distanceReading.text = "" + (motorcycleInputScript.distanceRiden * unitMultiplier).ToString("0.0");
            }
        }		
	}
}
