/*
 * Runs the garage screen for one bike in two modes, chosen by gameManagerSingleton.garageTuning.
 * Start takes the bike from the first child of moto and copies its price, stat total and storage
 * keys from its motoStatsScript. It then opens either tuning, on the engine category in full view,
 * or customizing, with no part chosen. In tuning, the three categories are stored as integer
 * levels under per-bike keys, and CategoryText prices the next level and colors the cost. In
 * customizing, each part button switches the camera and forwards the choice to the bike by
 * SendMessage, and Update copies the bike's state into the labels and buttons each frame. Only one
 * camera object is active at a time, tracked in activeCamera.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class upgraderScript : MonoBehaviour {
    public GameObject moto;
	private GameObject motoSpawnerBike;

	public string motoPrefsName;
	public int motoPrice;
	/// <summary>
	/// Sum of the bike's four stat percentages; CategoryText scales upgrade prices by it.
	/// </summary>
	public int motoStatsSum;
	/// <summary>
	/// Price of the next level in the selected category. CategoryText sets it and
	/// UpgradeSelectedCategory charges it.
	/// </summary>
	public int selectedUpgradePrice;

	public string motoPartsKey;

    public string motoSpeedUpgradeKey;
    public int motoSpeedUpgrade;
    public string motoHandlingUpgradeKey;
    public int motoHandlingUpgrade;
    public string motoBrakesUpgradeKey;
    public int motoBrakesUpgrade;

    public string selectedCategory;
    /// <summary>
    /// Storage key for the selected category's level; it is one of the three upgrade keys above.
    /// </summary>
    public string selectedCategoryKey;

    public Text upgradeCategoryText;
	public Text upgradeStageText;
	public Text upgradeCostValueText;
	public GameObject upgradeCostValueBorder;
	public Text partDescription;

	public int selectedUpgradeLevel;
	public int selectedCustomPart;
	public int selectedCustomCategory;
	public int lastOwned;
	/// <summary>
	/// Upgrade levels run from 0, shown as Stock, up to this value.
	/// </summary>
	public int maxUpgradeLevel = 5;
	public bool owned;
	public Button upgradeButton;
	public Button selectButton;

	public Text upgradeUpgrade;

	private int currency;

	public Color greenC;
	public Color redC;

	public GameObject activeCamera;

	public GameObject fullViewCamera;
	public GameObject customizeCamera;
	public GameObject instrumentCamera;
	public GameObject headLampCamera;
	public GameObject handlebarCamera;
	public GameObject mirrorCamera;
	public GameObject frontViewCamera;
	public GameObject frontBrakeCamera;
	public GameObject sidePanelCamera;
	public GameObject seatCamera;
	public GameObject rearViewCamera;
	public GameObject rearLowCamera;
	public GameObject engineCamera;
	public GameObject intakeCamera;
	public GameObject exhaustCamera;
	public GameObject swingarmCamera;
	public GameObject lowCenterCamera;
	public GameObject tyreCamera;
	public GameObject tankCamera;

	/// <summary>
	/// The last camera other than the customize camera, which CameraToggle restores.
	/// </summary>
	private GameObject cachedCamera;

	public GameObject leftCustomizeArrow;
	private Button leftArrowButton;
	public GameObject rightCustomizeArrow;
	private Button rightArrowButton;

	public Button cameraToggleIcon;

	private motoStatsScript MotoStatsScript;
  
    void Awake() {
		// Gives CameraSelect a current camera to switch off on its first call, including the call
		// made in Start.
		activeCamera = instrumentCamera;
	}

    void Start() {
		// Colors for an affordable and an unaffordable price in CategoryText. Set here, they
		// replace any values from the inspector.
		greenC = new Color(0.34901960784313725490196078431373f, 0.44313725490196078431372549019608f, 0.24313725490196078431372549019608f);
		redC = new Color(0.65098039215686274509803921568627f, 0.2392156862745098f, 0.12156862745098039215686274509804f);

		leftArrowButton = leftCustomizeArrow.GetComponent<Button>();
		rightArrowButton = rightCustomizeArrow.GetComponent<Button>();

		// The bike must be the first child of moto and must carry motoStatsScript; every
		// SendMessage below is sent to this object.
		motoSpawnerBike = moto.transform.GetChild(0).transform.gameObject;
		MotoStatsScript = motoSpawnerBike.GetComponent<motoStatsScript>();

		motoPrice = MotoStatsScript.motoPrice;
		// For example, percentages of 60, 50, 40 and 50 give a sum of 200.
		motoStatsSum = MotoStatsScript.accelPercentage + MotoStatsScript.topSpdPercentage
						+ MotoStatsScript.sensPercentage + MotoStatsScript.brksPercentage;
		motoPrefsName = MotoStatsScript.motoPrefsName;
		motoPartsKey = MotoStatsScript.motoPartsKey;

		motoSpeedUpgradeKey = MotoStatsScript.motoSpeedUpgradeKey;
		motoHandlingUpgradeKey = MotoStatsScript.motoHandlingUpgradeKey;
		motoBrakesUpgradeKey = MotoStatsScript.motoBrakesUpgradeKey;

		GetUpgradeStats();
		currency = GamePlayerPrefs.GetInt("Currency", 0);

		// Tuning opens on the engine category in full view. Otherwise, customizing starts with no
		// part chosen and the customize camera active.
		if (gameManagerSingleton.Instance.garageTuning) {
			CameraSelect(fullViewCamera);
			CategorySelectEngine();

		} else {
			CustomizeSelectNone();
		}
	}

	void Update() {
		// Levels are re-read every frame, so a change written by other code appears here on the
		// next frame.
		GetUpgradeStats();
		if (!gameManagerSingleton.Instance.garageTuning) {
			// In customize mode, motoStatsScript holds the part state, and this call copies it
			// into the UI each frame.
			GetMotoStatScriptValues();
		}
	}

	public void GetMotoStatScriptValues() {
		currency = MotoStatsScript.currency;
		upgradeCategoryText.text = MotoStatsScript.selectedCategoryString;
		upgradeStageText.text = MotoStatsScript.partStockOrNot;
		upgradeCostValueText.text = MotoStatsScript.partCostString;
		// canBuy controls both the button's visibility and, in customize mode, the upgrade label.
		upgradeButton.gameObject.SetActive(MotoStatsScript.canBuy);
		if (!gameManagerSingleton.Instance.garageTuning) {
			upgradeUpgrade.enabled = MotoStatsScript.canBuy;
			upgradeCostValueText.color = MotoStatsScript.partCostColor;
		} else {
			upgradeUpgrade.enabled = false;
		}
		selectButton.gameObject.SetActive(MotoStatsScript.canSelect);
		partDescription.text = MotoStatsScript.partDescription;

		// The arrows are disabled at either end of the part list rather than wrapping around.
		leftArrowButton.interactable = !MotoStatsScript.firstCustomPart;
		rightArrowButton.interactable = !MotoStatsScript.lastCustomPart;
	}

    public void CategorySelectEngine() {
        selectedCategory = "Engine";
        upgradeCategoryText.text = "ENGINE";
        // The key is set before CategoryText runs, because CategoryText reads the level from it.
        selectedCategoryKey = motoSpeedUpgradeKey;
		gameManagerSingleton.Instance.MenuClick();
        CategoryText();
    }

    public void CategorySelectHandling()
    {
        selectedCategory = "Handling";
        upgradeCategoryText.text = "HANDLING";
        selectedCategoryKey = motoHandlingUpgradeKey;
		gameManagerSingleton.Instance.MenuClick();
        CategoryText();
    }

    public void categorySelectBrakes()
    {
        selectedCategory = "Brakes";
        upgradeCategoryText.text = "BRAKES";
        selectedCategoryKey = motoBrakesUpgradeKey;
		gameManagerSingleton.Instance.MenuClick();
        CategoryText();
    }

	void CameraSelect(GameObject newCamera) {
		// Choosing the camera that is already active does nothing, so a camera is never switched
		// off by its own selection.
		if (newCamera != activeCamera) {
			activeCamera.SetActive(false);
			activeCamera = newCamera;
			activeCamera.SetActive(true);
		}
	}

	/// <summary>
	/// Flips between the customize camera and the last other view. cachedCamera holds that view
	/// while customizing.
	/// </summary>
	public void CameraToggle() {
		if (activeCamera != customizeCamera) {
			cachedCamera = activeCamera;
		
			CameraSelect(customizeCamera);
		
		} else {
			CameraSelect(cachedCamera);
		}
	}

	public void NextCustomPart() {
		// SendMessage calls the named method on the components of the bike object, where the part
		// list logic lives.
		motoSpawnerBike.SendMessage("NextCustomPart");
	}

	public void PreviousCustomPart() {
		motoSpawnerBike.SendMessage("PreviousCustomPart");
	}

	public void BuySelectedPart () {
		motoSpawnerBike.SendMessage("BuySelectedPart");
	}

	public void SelectSelectedPart () {
		motoSpawnerBike.SendMessage("SelectSelectedPart");
	}

	public void CustomizeSelectHandleBars() {
		EnableCustomizeArrows();
		// Several parts share a view: frontViewCamera serves the front fender and forks, and
		// rearViewCamera serves the rear fender, shocks and rear light.
		CameraSelect(handlebarCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectHandleBars");
	}

	public void CustomizeSelectMirrors() {
		EnableCustomizeArrows();
		CameraSelect(mirrorCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectMirrors");
	}

	public void CustomizeSelectFrontLights() {
		EnableCustomizeArrows();
		CameraSelect(headLampCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectFrontLights");
	}

	public void CustomizeSelectInstruments() {
		EnableCustomizeArrows();
		CameraSelect(instrumentCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectInstruments");
	}

	public void CustomizeSelectExhaust() {
		EnableCustomizeArrows();
		CameraSelect(exhaustCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectExhaust");
	}

	public void CustomizeSelectFrontFender() {
		EnableCustomizeArrows();
		CameraSelect(frontViewCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectFrontFender");
	}

	public void CustomizeSelectRearFender() {
		EnableCustomizeArrows();
		CameraSelect(rearViewCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectRearFender");
	}

	public void CustomizeSelectSideCovers() {
		EnableCustomizeArrows();
		CameraSelect(sidePanelCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectSideCovers");
	}

	public void CustomizeSelectSeat() {
		EnableCustomizeArrows();
		CameraSelect(seatCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectSeat");
	}

	public void CustomizeSelectTank() {
		EnableCustomizeArrows();
		CameraSelect(tankCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectTank");
	}
	
	public void CustomizeSelectForks() {
		EnableCustomizeArrows();
		CameraSelect(frontViewCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectForks");
	}

	public void CustomizeSelectRearSuspension() {
		EnableCustomizeArrows();
		CameraSelect(swingarmCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectRearSuspension");
	}

	public void CustomizeSelectShocks() {
		EnableCustomizeArrows();
		CameraSelect(rearViewCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectShocks");
	}
	
	public void CustomizeSelectBrakes() {
		EnableCustomizeArrows();
		CameraSelect(frontBrakeCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectBrakes");
	}
	
	public void CustomizeSelectTyres() {
		EnableCustomizeArrows();
		CameraSelect(tyreCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectTyres");
	}

	public void CustomizeSelectRearBrake() {
		EnableCustomizeArrows();
		CameraSelect(rearLowCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectRearBrake");
	}

	public void CustomizeSelectWheels() {
		EnableCustomizeArrows();
		CameraSelect(lowCenterCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectWheels");
	}
	
	public void CustomizeSelectIntake() {
		EnableCustomizeArrows();
		CameraSelect(intakeCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectIntake");
	}
	
	public void CustomizeSelectMotor() {
		EnableCustomizeArrows();
		CameraSelect(engineCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectMotor");
	}
	
	public void CustomizeSelectRearLight() {
		EnableCustomizeArrows();
		CameraSelect(rearViewCamera);
		motoSpawnerBike.SendMessage("CustomizeSelectRearLight");
	}

	public void CustomizeSelectNone() {
		DisableCustomizeArrows();
		CameraSelect(customizeCamera);
		// The null check lets this run before Start has found the bike.
		if (motoSpawnerBike != null)
			motoSpawnerBike.SendMessage("CustomizeSelectNone");

		// Blanks the stage label, since no part is chosen.
		upgradeStageText.text = " ";
	}

	void DisableCustomizeArrows() {
		leftCustomizeArrow.SetActive(false);
		rightCustomizeArrow.SetActive(false);
		cameraToggleIcon.interactable = false;
	}
	
	void EnableCustomizeArrows() {
		leftCustomizeArrow.SetActive(true);
		rightCustomizeArrow.SetActive(true);
		cameraToggleIcon.interactable = true;
	}

    void CategoryText()
    {
        // A missing key reads as level 0, which is shown as Stock.
        selectedUpgradeLevel = GamePlayerPrefs.GetInt(selectedCategoryKey, 0);
        currency = GamePlayerPrefs.GetInt("Currency", 0);

        if (selectedUpgradeLevel == 0) {
            upgradeStageText.text = "Stock";
        } else {
            upgradeStageText.text = "Stage " + selectedUpgradeLevel;
        }
        // Only an exact match with maxUpgradeLevel counts as maxed out. In that case the button is
        // disabled and selectedUpgradePrice keeps its earlier value.
        if (selectedUpgradeLevel == maxUpgradeLevel) {
            upgradeCostValueText.text = "Maxed Out";
            upgradeCostValueText.color = Color.white;
            upgradeButton.interactable = false;
            upgradeUpgrade.enabled = false;
        } else {
            // The price grows linearly with the next level. With motoStatsSum 200 at level 1,
            // level 2 costs 250 + 200*3*2 = 1450, and going from stock to stage 1 costs 850.
            selectedUpgradePrice = 250 + (motoStatsSum * 3 * (selectedUpgradeLevel + 1));
            upgradeCostValueText.text = gameManagerSingleton.Instance.CurrencyToString(selectedUpgradePrice);
            // The cost shows green when the balance covers the price, which matches the test in
            // UpgradeSelectedCategory.
            if (selectedUpgradePrice <= currency) {
                upgradeCostValueText.color = greenC;
            } else {
                upgradeCostValueText.color = redC;
            }
            upgradeButton.interactable = true;
            upgradeUpgrade.enabled = true;
        }
    }

	public void GiveCR() {
		// Adds 10000 to the balance through the game manager.
		gameManagerSingleton.Instance.CurrencyGive(10000);

		gameManagerSingleton.Instance.MenuClick();
	}

	public void ResetGame() {
		// Removes every stored key, including currency and ownership, then quits the application.
		GamePlayerPrefs.DeleteAll();
		Application.Quit();
	}

    public void ResetSelectedStats()
    {
        // Returns the selected category to stock; no currency is given back.
        selectedUpgradeLevel = 0;
        GamePlayerPrefs.SetInt(selectedCategoryKey, selectedUpgradeLevel);
        GamePlayerPrefs.Save();
        GetUpgradeStats();
        CategoryText();

		// Asks the bike to recheck its parts so the new level takes effect, the same step that
		// follows an upgrade.
		moto.transform.GetChild(0).GetComponent<motoStatsScript>().SendMessage("MotoPartsCheck");

		gameManagerSingleton.Instance.MenuClick();
    }

    public void UpgradeSelectedCategory()
    {
        // The balance is read from storage rather than the cached field, so spending done
        // elsewhere is taken into account.
        currency = GamePlayerPrefs.GetInt("Currency", 0);

        // Uses the price from the last CategoryText call, so a category must have been selected
        // first.
        if (currency >= selectedUpgradePrice && selectedUpgradeLevel < maxUpgradeLevel)
        {
            // Deducts first, then increments and saves the level. CategoryText then prices the
            // following level and recolors it against the new balance.
            gameManagerSingleton.Instance.CurrencyTake(selectedUpgradePrice);
            selectedUpgradeLevel++;
            GamePlayerPrefs.SetInt(selectedCategoryKey, selectedUpgradeLevel);
            GamePlayerPrefs.Save();
            GetUpgradeStats();
            CategoryText();

			moto.transform.GetChild(0).GetComponent<motoStatsScript>().SendMessage("MotoPartsCheck");

			gameManagerSingleton.Instance.MenuClick();
		}
        else
        {
			// The amount shown is the price minus the balance, written as a raw number rather than
			// through CurrencyToString.
			gameManagerSingleton.Instance.SingleConfirmEnable("You need an extra " + (selectedUpgradePrice - currency) + " cash for this upgrade");
        }
    }

	IEnumerator Wait() {
		yield return new WaitForSeconds(1);
	}

    void GetUpgradeStats()
    {
        // Each key defaults to 0 when it is absent.
        motoSpeedUpgrade = GamePlayerPrefs.GetInt(motoSpeedUpgradeKey, 0);
        motoHandlingUpgrade = GamePlayerPrefs.GetInt(motoHandlingUpgradeKey, 0);
        motoBrakesUpgrade = GamePlayerPrefs.GetInt(motoBrakesUpgradeKey, 0);
    }
}
