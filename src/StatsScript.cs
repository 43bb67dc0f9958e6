/*
 * Fills a stats panel from the motoStatsScript on the first child of "motoSpawner": the name
 * label, odometer, run-in distance, and paired base and final bars for acceleration, top speed,
 * handling and braking. Start caches each stat's min and max from the game manager, and Update
 * normalises every value against them each frame. The text fields are null-checked and may be left
 * empty, but all eight images must be assigned. Distances are shown in kilometres when the units
 * label reads "Km/h" and converted to miles otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsScript : MonoBehaviour {
	public Text nameAndModel;

    public Image accelerationImage;
	public float acceleration;
    public Image accelerationFinalImage;
    public float accelerationFinal;
	private float minAcceleration;
	private float maxAcceleration;

    public Image topSpeedImage;
	public float topSpeed;
    public Image topSpeedFinalImage;
    public float topSpeedFinal;
	private float minTopSpeed;
	private float maxTopSpeed;

    public Image handlingImage;
	public float sensitivity;
    public Image handlingFinalImage;
    public float sensitivityFinal;
	private float minSensitivity;
	private float maxSensitivity;

    public Image breakingImage;
	public float brakePower;
    public Image breakingFinalImage;
    public float brakePowerFinal;
	private float minBrakePower;
	private float maxBrakePower;

    public Text odometerValue;

    public GameObject runIn;
    public Text runInValue;

	private GameObject moto;
	private motoStatsScript MotoStatsScript;

	// Use this for initialization
	void Start () 
	{
		moto = GameObject.Find ("motoSpawner");
		MotoStatsScript = moto.transform.GetChild(0).GetComponent<motoStatsScript>();
        
        minAcceleration = gameManagerSingleton.motoMinAcc;
        maxAcceleration = gameManagerSingleton.motoMaxAcc;
        minTopSpeed = gameManagerSingleton.motoMinSpd;
        maxTopSpeed = gameManagerSingleton.motoMaxSpd;
        minSensitivity = gameManagerSingleton.motoMinSen;
        maxSensitivity = gameManagerSingleton.motoMaxSen;
        minBrakePower = gameManagerSingleton.motoMinBrk;
        maxBrakePower = gameManagerSingleton.motoMaxBrk;
    }
	
	// Update is called once per frame
	void Update () {

        if(Application.loadedLevelName == "ShowRoom")
        {
            // Only in the "ShowRoom" scene is the bike re-fetched each frame, since the spawned
            // bike can change there; other scenes keep the one found in Start.
            MotoStatsScript = moto.transform.GetChild(0).GetComponent<motoStatsScript>();
        }

        if(nameAndModel != null)
        {
            nameAndModel.text = MotoStatsScript.motoCompany + " " + MotoStatsScript.motoName;
        }

        if (odometerValue != null)
        {
            if(gameManagerSingleton.Instance.measuringUnitsText.text == "Km/h")
            {
                // kmRiden is in kilometres; the "00000.0" format pads and rounds, e.g. 1234.56
                // becomes "01234.6".
                odometerValue.text = MotoStatsScript.kmRiden.ToString("00000.0");
            }
            else
            {
                // 0.621371 converts kilometres to miles, e.g. 10 km shows as "00006.2".
                odometerValue.text = (MotoStatsScript.kmRiden * 0.621371f).ToString("00000.0");
            }
        }

        if(runInValue != null)
        {
            // Owned bikes show the distance left of the first 15 km. Unowned bikes show all 15 km.
            if(MotoStatsScript.motoOwned == true)
            {
                if(MotoStatsScript.kmRiden < 15)
                {
                    // The activeSelf checks avoid calling SetActive when the object is already in
                    // the wanted state.
                    if(runIn.activeSelf == false)
                    {
                        runIn.SetActive(true);
                    }
                    if (gameManagerSingleton.Instance.measuringUnitsText.text == "Km/h")
                    {
                        // E.g. 9.5 km ridden shows "05.5"; the miles branch below shows 5.5 times
                        // 0.621371 as "03.4".
                        runInValue.text = (15 - MotoStatsScript.kmRiden).ToString("00.0");
                    }
                    else
                    {
                        runInValue.text = ((15 - MotoStatsScript.kmRiden) * 0.621371f).ToString("00.0");
                    }
                }
                else
                {
                    if(runIn.activeSelf == true)
                    {
                        runIn.SetActive(false);
                    }
                }                
            }
            else
            {
                if (runIn.activeSelf == false)
                {
                    runIn.SetActive(true);
                }
                // In miles the full allowance is 15 times 0.621371, about 9.32, shown as "09.3".
                runInValue.text = gameManagerSingleton.Instance.measuringUnitsText.text == "Km/h" ? "15.0" : (15 * 0.621371f).ToString("00.0");
            }
        }
		
		acceleration = MotoStatsScript.motoAcceleration;
		topSpeed = MotoStatsScript.motoTopSpeed;
		sensitivity = MotoStatsScript.motoSensitivity;
		brakePower = MotoStatsScript.motoBrakePower;
        
        // Base and final values are drawn on the same min to max scale so their bars can be
        // compared directly.
        accelerationFinal = MotoStatsScript.motoFinalAcceleration;
		topSpeedFinal = MotoStatsScript.motoFinalTopSpeed;
		sensitivityFinal = MotoStatsScript.motoFinalSensitivity;
		brakePowerFinal = MotoStatsScript.motoFinalBrakePower;        

		// Each fill is (value minus min) divided by (max minus min), e.g. min 2, max 10 and value
		// 6 give 0.5. Image.fillAmount clamps results outside 0 to 1, and min must differ from max
		// for the ratio to be finite.
		accelerationImage.fillAmount = (acceleration - minAcceleration) / (maxAcceleration - minAcceleration);
        topSpeedImage.fillAmount = (topSpeed - minTopSpeed) / (maxTopSpeed - minTopSpeed);
        breakingImage.fillAmount = (brakePower - minBrakePower) / (maxBrakePower - minBrakePower);
        handlingImage.fillAmount = (sensitivity - minSensitivity) / (maxSensitivity - minSensitivity);
        
        accelerationFinalImage.fillAmount = (accelerationFinal - minAcceleration) / (maxAcceleration - minAcceleration);
        topSpeedFinalImage.fillAmount = (topSpeedFinal - minTopSpeed ) / (maxTopSpeed - minTopSpeed);
        breakingFinalImage.fillAmount = (brakePowerFinal - minBrakePower) / (maxBrakePower - minBrakePower);
        handlingFinalImage.fillAmount = (sensitivityFinal - minSensitivity) / (maxSensitivity - minSensitivity);
    }
}
