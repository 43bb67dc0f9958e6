/*
 * Drives a showroom display: every instance spins the Transform tr about its local z axis, and the
 * instance on the object named "PadLockContainer" also mirrors the bike spawned under
 * "motoSpawner" into paired name, maker and price labels. Depending on that bike's motoOwned flag
 * it switches between two layouts. Owned hides the padlock, stands and labels, and enables
 * customize, tune, paint and sell. Unowned shows them, disables those buttons, reveals the buy
 * button and relabels the select button "Buy Bike". Start must run before Update, since it caches
 * the renderer and spawner used there.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class Rotator : MonoBehaviour {
    public Transform tr;
    public bool owned;
    /// <summary>
    /// Remembers which layout was last applied: 0 none yet, -1 owned, 1 unowned. Layouts are only
    /// reapplied when ownership differs from this, while the label texts still refresh every frame.
    /// </summary>
    int buttonsActivated = 0;
    public GameObject moto;
    Renderer padlockRend;
    public GameObject standOne;
    public GameObject standTwo;
 
    public Text bikeName;
    public Text bikeNameTwo;
    public Text bikeCompany;
    public Text bikeCompanyTwo;
    public Text bikePrice;
    public Text bikePriceTwo;
 
    public motoStatsScript MotoStatsScript;
 
    public Button customizeButton;
    public Button tuneButton;
    public Button paintButton;
 
    public Button selectBikeButton;
    public GameObject buyButton;
    public Button sellButton;
 
    public Text customizeButtonText;
    public Text tuneButtonText;
    public Text paintButtonText;
    public Text selectBikeButtonText;
    public Color greenC;
    public Color yellowC;
    public Color redC;
    public Color greyC;
 
    // Use this for initialization
    void Start () {
        name = gameObject.name;
        if (gameObject.name == "PadLockContainer")
        {
            // The padlock renderer is taken from tr, so the spinning object is also the padlock
            // that gets hidden for owned bikes.
            padlockRend = tr.GetComponent<Renderer>();
            moto = GameObject.Find("motoSpawner");
            MotoStatsScript = moto.transform.GetChild(0).GetComponent<motoStatsScript>();
        }
    }
   
    // Update is called once per frame
    void Update () {
        if (gameObject.name == "PadLockContainer")
        {
            // Re-read every frame so a different bike placed as the spawner's first child is
            // picked up; GetChild(0) needs the spawner to have at least one child.
            MotoStatsScript = moto.transform.GetChild(0).GetComponent<motoStatsScript>();
            owned = MotoStatsScript.motoOwned;
            bikeName.text = MotoStatsScript.motoName;
            bikeNameTwo.text = bikeName.text;
            bikeCompany.text = MotoStatsScript.motoCompany;
            bikeCompanyTwo.text = bikeCompany.text;
            // Both price labels share one string formatted by the game manager.
            bikePrice.text = gameManagerSingleton.Instance.CurrencyToString(MotoStatsScript.motoPrice);
	        bikePriceTwo.text = bikePrice.text;
 
            if (owned == true)
            {
                if (buttonsActivated != -1)
                {
                    padlockRend.enabled = false;
                    standOne.SetActive(false);
                    standTwo.SetActive(false);
                    bikeName.enabled = false;
                    bikeNameTwo.enabled = false;
                    bikeCompany.enabled = false;
                    bikeCompanyTwo.enabled = false;
                    bikePrice.enabled = false;
                    bikePriceTwo.enabled = false;
                    buttonsActivated = -1;
                    customizeButton.interactable = true;
                    tuneButton.interactable = true;
                    paintButton.interactable = true;
                    buyButton.SetActive(false);
                    sellButton.interactable = true;
                    customizeButtonText.color = yellowC;
                    tuneButtonText.color = yellowC;
                    paintButtonText.color = yellowC;
                    selectBikeButtonText.color = yellowC;
                    selectBikeButtonText.text = "Select Bike";
                }
            }
            else
            {
                if (buttonsActivated != 1)
                {
                    padlockRend.enabled = true;
                    standOne.SetActive(true);
                    standTwo.SetActive(true);
                    bikeName.enabled = true;
                    bikeNameTwo.enabled = true;
                    bikeCompany.enabled = true;
                    bikeCompanyTwo.enabled = true;
                    bikePrice.enabled = true;
                    bikePriceTwo.enabled = true;
                    buttonsActivated = 1;
                    customizeButton.interactable = false;
                    tuneButton.interactable = false;
                    paintButton.interactable = false;
                    buyButton.SetActive(true);
                    sellButton.interactable = false;
                    customizeButtonText.color = greyC;
                    tuneButtonText.color = greyC;
                    paintButtonText.color = greyC;
                    selectBikeButtonText.text = "Buy Bike";
                }
            }
        }
		// Runs for every instance whatever its name: -75 times deltaTime is 75 degrees per second,
		// e.g. about 1.25 degrees per frame at 60 fps, turning opposite to a positive z rotation.
		tr.Rotate (0, 0, -75 * Time.deltaTime);
	}
}
