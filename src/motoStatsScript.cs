/*
 * Holds one motorcycle's setup and turns it into state for menus, the customizer and riding. Awake
 * maps the 0–100 percentage fields onto the game-wide min/max ranges from gameManagerSingleton,
 * builds GamePlayerPrefs keys from the GameObject name, and loads ownership, distance and the
 * wheelie unlock. MotoPartsCheck reads each part slot's saved index (or picks one at random),
 * loads upgrade levels, recomputes the final stats and enables the chosen child in each slot under
 * the body transform. The customizer goes through a CustomizeSelectX method, then CustomizeSelect,
 * Next/PreviousCustomPart to preview, and BuySelectedPart or SelectSelectedPart, which persist the
 * choice and rerun MotoPartsCheck. For riding scenes, PartsDestructor drops unused variants and
 * SteeringParts moves the steering-side slots under the steering node.
 */
using UnityEngine;
using System.Collections;

public class motoStatsScript : MonoBehaviour
{
    /// <summary>
    /// When set, MotoPartsCheck ignores saved parts and uses random or stock ones; Start also
    /// checks it to show the side stand in the ShowRoom scene.
    /// </summary>
    public bool randomMotorcycle;
    /// <summary>
    /// Only matters when randomMotorcycle is set: it keeps every slot at index 0, and SteeringParts
    /// then adds a random yaw of plus or minus 25 degrees.
    /// </summary>
    public bool randomColorsButStock;
    public float initialZRotation, intakePitch = 0.9f;
    public Vector3 seatPosition;
    public bool customizable = true;
    public GameObject sideStand;
    //Bike characteristics
    public int motoID, motoClass;
    public string motoCompany, motoName, licencePlate;
    /// <summary>
    /// bikeWheelbase drives the menu position offset in Awake and the shadow size in Start;
    /// steeringAddedAngle becomes the steering node's local Z rotation in SteeringParts.
    /// </summary>
    public float bikeWheelbase, steeringAddedAngle;
    /// <summary>
    /// The four percentages run from 0 (game minimum) to 100 (game maximum) and are mapped in
    /// Awake; motoPrice is both the purchase cost and the full refund on sale.
    /// </summary>
    public int motoPrice, accelPercentage, topSpdPercentage, sensPercentage, brksPercentage;
    //Bike parts
    public int[] motoParts;
    /// <summary>
    /// Built in Awake from the GameObject name, so two bikes with the same name read and write the
    /// same saved data.
    /// </summary>
    public string motoPrefsName, motoPartsKey, motoSpeedUpgradeKey, motoHandlingUpgradeKey, motoBrakesUpgradeKey;
    /// <summary>
    /// Upgrade levels loaded in MotoPartsCheck; UpdateBikeStats scales each by upgradePercentage.
    /// </summary>
    public int motoSpeedUpgrade, motoHandlingUpgrade, motoBrakesUpgrade;
    public Color motoOriginalMainColor, motoOriginalSecColor, motoOriginalDetailColor, motoOriginalFrameColor;
    //Bike stats
    public bool motoOwned;
    public float motoTopSpeed, motoFinalTopSpeed, motoAcceleration, motoFinalAcceleration, motoBrakePower, motoFinalBrakePower, motoInertia, motoSensitivity, motoFinalSensitivity, motoMaxRevs, motoMinRevs;
    public int motoGears;
    public float motoInitialEnginePitch;
    public AudioClip motoSound, motoIntakeSound, motoSoundGearbox, motoStarter;
    //Not real bike stats
    public float upgradePercentage;
    /// <summary>
    /// Guards the one-time wheelbase offset in Awake.
    /// </summary>
    bool posChanged;
    /// <summary>
    /// bodyTransform is child 0 and holds one child per part slot; actualSteeringTransform is the
    /// first child of child 1.
    /// </summary>
    Transform actualTransform, bodyTransform, actualSteeringTransform;
    //Part customizer
    public string selectedCategory;
    /// <summary>
    /// selectedCustomCategory is a slot index into the body's children, or 200 for no category;
    /// selectedCustomPart is the variant index being previewed.
    /// </summary>
    public int selectedCustomCategory, selectedCustomPart, selectedCustomPartPrice;
    public string selectedCustomPartName;
    public string selectedCategoryString, selectedCategoryKey, partStockOrNot, partDescription;
    public bool owned;
    /// <summary>
    /// Index fitted in the selected slot; RevertCustomPart returns the preview to it and
    /// CheckSelectAvailability turns select off when the preview equals it.
    /// </summary>
    public int lastOwnedPart;
    /// <summary>
    /// Set in MirrorSetup so the UI can disable paging at the first or last variant.
    /// </summary>
    public bool firstCustomPart, lastCustomPart;
    public string partCostString;
    public bool canBuy, canSelect;
    public int currency;

    /// <summary>
    /// Price colors CustomizerText picks for a part the player can or can't afford.
    /// </summary>
    Color greenC, redC;
    public Color partCostColor = Color.white;

    //Dynamic parts
    public GameObject[] mirrors;
    Component[] mirrorScript;
    public GameObject rearLight;
    rearLightScript RearLightScript;

    public GameObject rearLightPosGameObject, seatLightPosGameObject;

    /// <summary>
    /// kmRiden is the saved total distance that SaveDistance adds to; wheeliesUnlocked turns on
    /// once it passes 15.
    /// </summary>
    public float FullyUpgradedTopSpeed, kmRiden;
    public bool wheeliesUnlocked;

    void Awake()
    {
        greenC = new Color(89f / 255, 113f / 255, 62f / 255);
        redC = new Color(166f / 255, 61f / 255, 31f / 255);

        selectedCustomPart = 0;
        actualTransform = transform;
        // The child layout is required: GetChild throws if the prefab lacks child 0, or child 1
        // with its own first child.
        bodyTransform = actualTransform.GetChild(0);
        actualSteeringTransform = actualTransform.GetChild(1).transform.GetChild(0);

        // Linear mapping across the game range: with min 100, max 200 and topSpdPercentage 40,
        // motoTopSpeed = 100 + 100 * 40 / 100 = 140.
        motoTopSpeed = gameManagerSingleton.motoMinSpd + (gameManagerSingleton.motoMaxSpd - gameManagerSingleton.motoMinSpd) * topSpdPercentage / 100f;
        motoAcceleration = gameManagerSingleton.motoMinAcc + (gameManagerSingleton.motoMaxAcc - gameManagerSingleton.motoMinAcc) * accelPercentage / 100f;
        motoSensitivity = gameManagerSingleton.motoMinSen + (gameManagerSingleton.motoMaxSen - gameManagerSingleton.motoMinSen) * sensPercentage / 100f;
        motoBrakePower = gameManagerSingleton.motoMinBrk + (gameManagerSingleton.motoMaxBrk - gameManagerSingleton.motoMinBrk) * brksPercentage / 100f;

        upgradePercentage = gameManagerSingleton.motoTunMult;
        //Bike Name for PlayerPrefs
        motoPrefsName = gameObject.name;
        motoPartsKey = motoPrefsName + "_part_";
        motoSpeedUpgradeKey = motoPrefsName + "SpeedUpgrade";
        motoHandlingUpgradeKey = motoPrefsName + "HandlingUpgrade";
        motoBrakesUpgradeKey = motoPrefsName + "BrakesUpgrade";

        //Owned bike
        if (GamePlayerPrefs.HasKey(motoPrefsName + "_Bike_Owned"))
            motoOwned = true;

        //Bike stats
        kmRiden = GamePlayerPrefs.GetFloat(motoPrefsName + "_KmRiden", 0);

        // Once the key is saved, wheelies stay on without checking distance; the first Awake past
        // 15 shows the notice and writes the key, so the notice appears once.
        if (GamePlayerPrefs.HasKey(motoPrefsName + "_WheeliesUnlocked"))
        {
            wheeliesUnlocked = true;
        }
        else if (kmRiden > 15)
        {
            wheeliesUnlocked = true;
            gameManagerSingleton.Instance.SingleConfirmEnable("After completing the running in distance, you are now able to wheelie the bike if so desired. \n The angle is controled by the throttle and brake. \n Just be careful, ok?");
            GamePlayerPrefs.SetInt(motoPrefsName + "_WheeliesUnlocked", 1);
        }
        else
        {
            wheeliesUnlocked = false;
        }

        //Bike parts
        if (bodyTransform.transform.childCount > 16)
        {
            MotoPartsCheck();
        }

        // Outside game levels and the Garage and PaintShop scenes, shifts the bike along local X
        // by half the gap between 1.46 and its wheelbase; a 1.36 wheelbase gives -(0.10)/2 =
        // -0.05.
        if (!gameManagerSingleton.Instance.gameLevel && !posChanged && Application.loadedLevelName != "Garage" && Application.loadedLevelName != "PaintShop")
        {
            posChanged = true;
            actualTransform.Translate(-(1.46f - bikeWheelbase) / 2, 0, 0);
        }
    }

    void Start()
    {

        // && binds tighter than ||, so randomMotorcycle only qualifies the ShowRoom test; game
        // levels and PhotoStudio show any assigned stand.
        if (gameManagerSingleton.Instance.gameLevel || Application.loadedLevelName == "PhotoStudio" || Application.loadedLevelName == "ShowRoom" && randomMotorcycle)
        {
            if (sideStand != null)
            {
                sideStand.SetActive(true);
            }
        }
        else if (sideStand != null)
        {
            sideStand.SetActive(false);
        }

        ChangeShadowZ();
    }

    void ChangeShadowZ()
    {
        // Looked up by scene object name on each call; when none exists nothing happens, and a
        // found object must carry ShadowSizeScript.
        GameObject bikeShadow = GameObject.Find("3partBikeShadow");
        if (bikeShadow != null)
        {
            bikeShadow.GetComponent<ShadowSizeScript>().ChangeShadowSize(bikeWheelbase);
        }
    }

    public void CloseSideStand()
    {
        sideStand.SetActive(false);
    }

    public void SaveDistance(float lastRun)
    {
        // Skips zero or negative runs, and the second test skips a run too small to change the
        // float total, so prefs are written only when the stored distance grows.
        if (lastRun > 0 && kmRiden + lastRun > kmRiden)
        {
            kmRiden += lastRun;
            GamePlayerPrefs.SetFloat(motoPrefsName + "_KmRiden", kmRiden);
        }
    }

    public void BuyMotorcycle()
    {
        // Currency is read from prefs into the field, which WaitToAskMoreMoney also uses for the
        // shortfall.
        currency = GamePlayerPrefs.GetInt("Currency", 0);
        if (currency >= motoPrice)
        {
            gameManagerSingleton.Instance.CurrencyTake(motoPrice);
            motoOwned = true;
            // Awake restores ownership only from this key, so it is written and saved right after
            // the charge.
            GamePlayerPrefs.SetInt(motoPrefsName + "_Bike_Owned", 1);
            GamePlayerPrefs.Save();
            gameManagerSingleton.Instance.MenuClick();
            gameManagerSingleton.Instance.SingleConfirmEnable("Enjoy your new motorcycle, and keep safe. Don't forget to customize it if you want it to stand out");
        }
        else
        {
            // The prompt opens after a short coroutine delay; the shortfall uses the currency read
            // above, e.g. price 5000 with 3200 cash asks for 1800.
            StartCoroutine(WaitToAskMoreMoney());
        }
    }

    IEnumerator WaitToAskMoreMoney()
    {
        yield return new WaitForSeconds(0.03f);
        gameManagerSingleton.Instance.DualConfirmScreenEnable("You need an extra " + (gameManagerSingleton.Instance.CurrencyToString(motoPrice - currency)) + " to buy this motorcycle. \n \n Do you want to buy some cash now?", "currencyScreenEnable");
    }

    public void SellMotorcycle()
    {
        // Refunds the full motoPrice and drops the ownership key; this bike's part, upgrade and
        // distance keys stay in prefs.
        currency = GamePlayerPrefs.GetInt("Currency", 0);
        gameManagerSingleton.Instance.CurrencyGive(motoPrice);
        motoOwned = false;
        GamePlayerPrefs.DeleteKey(motoPrefsName + "_Bike_Owned");
        GamePlayerPrefs.Save();
        gameManagerSingleton.Instance.MenuClick();
        gameManagerSingleton.Instance.SingleConfirmEnable("Your bike has been sold for " + motoPrice + " cash");
    }

    //Checks var against what's saved and gives back cash if the parts have changed in PG version
    public void CheckMotoPartsForPossibleChanges()
    {
        // Bikes not owned are skipped. For each slot with a saved index it walks the owned
        // non-stock variants and compares the saved part name with the name of the child now at
        // that index.
        if (motoOwned)
        {
            for (int i = 0; i < motoParts.Length; i++)
            {
                //Checks for the master part key
                if (GamePlayerPrefs.HasKey(motoPartsKey + i))
                {
                    int oldPart = GamePlayerPrefs.GetInt((motoPartsKey + i), 0);
                    // Slot i must exist as child i of the body.
                    Transform Parts = bodyTransform.transform.GetChild(i);

                    // Index 0 is the stock part and is never bought.
                    for (int j = 1; j < Parts.childCount; j++)
                    {
                        //Checks each part availablity in the PG version
                        if (GamePlayerPrefs.HasKey(motoPartsKey + i + "_" + j + "_Owned")) //Check if index number 'j' part is owned
                        {
                            if (GamePlayerPrefs.HasKey(motoPartsKey + i + "_" + j + "_Name")) //Checks if index number 'j' part has a name key
                            {
                                //if there is a name key, then we compare it
                                selectedCustomPartName = Parts.transform.GetChild(j).gameObject.name; //Get part name of PG version
                                string savedCustomPartName = GamePlayerPrefs.GetString(motoPartsKey + i + "_" + j + "_Name", string.Empty); //get name of part from player saved version

                                if (selectedCustomPartName == savedCustomPartName)
                                {
                                    //If equal then the part hasn't changed and we keep it
                                }
                                else //If not then the part has changed so we check which one is it and give the money back
                                {
                                    // A mismatch removes ownership and name for that index, adds
                                    // 900 to the reimbursement counter, and returns the slot to
                                    // stock if that index was fitted.
                                    GamePlayerPrefs.DeleteKey(motoPartsKey + i + "_" + j + "_Owned");
                                    GamePlayerPrefs.DeleteKey(motoPartsKey + i + "_" + j + "_Name");
                                    gameManagerSingleton.Instance.reimbursement += 900; //raising reimbursment counter
                                    if (oldPart == j)
                                    {
                                        GamePlayerPrefs.SetInt((motoPartsKey + i), 0);
                                    }

                                    //We check if there's a new part name key in the PG version to switch to
                                    for (int k = 1; k < Parts.childCount; k++)
                                    {
                                        string CandidateName = Parts.transform.GetChild(k).gameObject.name;
                                        if (savedCustomPartName == CandidateName && oldPart == j)
                                        {
                                            GamePlayerPrefs.SetInt((motoPartsKey + i), k);
                                            GamePlayerPrefs.SetInt(motoPartsKey + i + "_" + k + "_Owned", 1);
                                            GamePlayerPrefs.SetString(motoPartsKey + i + "_" + k + "_Name", savedCustomPartName);
                                            gameManagerSingleton.Instance.reimbursement -= 900; //lowering reimbursment counter
                                        }
                                    }
                                }

                            }
                            else //If not then we're creating one for future checks
                            {
                                // A missing name key is written from the current child so later
                                // runs have something to compare.
                                GamePlayerPrefs.SetString(motoPartsKey + i + "_" + j + "_Name", Parts.transform.GetChild(j).gameObject.name);
                            }
                        }
                    }
                }
            }
        }
    }

    public void MotoPartsCheck()
    {

        //We can also add checks for everything here, like paint job and such, which we don't have to do with the prefab version
        for (int i = 0; i < motoParts.Length; i++)
        {
            // Each slot takes its index from one of three sources: the saved index for player
            // bikes (saved as 0 when absent), a random variant, or stock when randomColorsButStock
            // is set.
            if (!randomMotorcycle)
            {

                if (GamePlayerPrefs.HasKey(motoPartsKey + i))
                {
                    motoParts[i] = GamePlayerPrefs.GetInt((motoPartsKey + i), 0);
                }
                else
                {
                    motoParts[i] = 0;
                    GamePlayerPrefs.SetInt(motoPartsKey + i, motoParts[i]);
                }
            }
            else if (!randomColorsButStock)
            {
                // The int overload of Random.Range excludes the upper bound, so a slot with 3
                // variants yields 0, 1 or 2.
                motoParts[i] = Random.Range(0, bodyTransform.GetChild(i).transform.childCount);
            }
            else
            {
                motoParts[i] = 0;
            }

        }
        // Missing upgrade keys are created at 0 and saved, so the reads below always find a key.
        if (!GamePlayerPrefs.HasKey(motoSpeedUpgradeKey))
        {
            GamePlayerPrefs.SetInt(motoSpeedUpgradeKey, 0);
        }
        if (!GamePlayerPrefs.HasKey(motoHandlingUpgradeKey))
        {
            GamePlayerPrefs.SetInt(motoHandlingUpgradeKey, 0);
        }
        if (!GamePlayerPrefs.HasKey(motoBrakesUpgradeKey))
        {
            GamePlayerPrefs.SetInt(motoBrakesUpgradeKey, 0);
        }
        GamePlayerPrefs.Save();

        motoSpeedUpgrade = GamePlayerPrefs.GetInt(motoSpeedUpgradeKey, 0);
        motoHandlingUpgrade = GamePlayerPrefs.GetInt(motoHandlingUpgradeKey, 0);
        motoBrakesUpgrade = GamePlayerPrefs.GetInt(motoBrakesUpgradeKey, 0);

        // UpdateBikeStats needs the upgrade levels just read; PartsActivator only enables the
        // chosen child per slot and does not hide the others.
        UpdateBikeStats();

        PartsActivator();
    }

    public void AllPartsDeactivator()
    {
        // Hides every variant in every slot; nothing shows until PartsActivator or PartChanger
        // enables one.
        for (int i = 0; i < motoParts.Length; i++)
        {
            foreach (Transform child in bodyTransform.transform.GetChild(i).transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    //Enables parts necessary for racing, cruising, etc.
    public void PartsActivator()
    {
        for (int i = 0; i < motoParts.Length; i++)
        {
            // An index past the slot's variant count, e.g. a saved 5 in a slot with 4 variants,
            // falls back to stock and sets the saved index to 0.
            if (motoParts[i] < bodyTransform.transform.GetChild(i).transform.childCount)
            {
                bodyTransform.transform.GetChild(i).transform.GetChild(motoParts[i]).gameObject.SetActive(true);
            }
            else
            {
                motoParts[i] = 0;
                GamePlayerPrefs.SetInt(motoPartsKey + i, 0);
                bodyTransform.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    public void PartsActivatorOld()
    {
        // Same fallback as PartsActivator, but each slot is cleared first so exactly one variant
        // is active, then mirrors and rear light are refreshed.
        for (int i = 0; i < motoParts.Length; i++)
        {
            foreach (Transform child in bodyTransform.transform.GetChild(i).transform)
            {
                child.gameObject.SetActive(false);
            }
            //We create default parts for NPC bikes
            if (motoParts[i] < bodyTransform.transform.GetChild(i).transform.childCount)
            {
                bodyTransform.transform.GetChild(i).transform.GetChild(motoParts[i]).gameObject.SetActive(true);
            }
            else
            {
                motoParts[i] = 0;
                GamePlayerPrefs.SetInt(motoPartsKey + i, 0);
                bodyTransform.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        MirrorSetup();
    }

    //We delete all these so they don't intervene during the gameplay (Timing essentially, because collider and rigibody exist but disabled)
    //We can literally delete it, because we want it for the customizer so we can export it again and show it just as we would in gameplay
    public void PartsDestructor()
    {
        // Same precedence as in Start: randomColorsButStock only qualifies the ShowRoom test.
        // Destroy takes effect at the end of the frame, so the indices in motoParts still reach
        // the same children when SteeringParts runs right after.
        if (gameManagerSingleton.Instance.gameLevel || Application.loadedLevelName == "PhotoStudio" || Application.loadedLevelName == "ShowRoom" && randomColorsButStock)
        {
            for (int i = 0; i < motoParts.Length; i++)
            {
                foreach (Transform child in bodyTransform.transform.GetChild(i).transform)
                {
                    if (!child.gameObject.activeSelf)
                    {
                        Destroy(child.gameObject);
                    }
                }
            }

            SteeringParts();
        }
    }

    //Parents the necessary parts to the steering body
    //If Custom PG parts or randomized as the Citroen2cv example, we add a pre-set angle on the steering head depending on what's being activated
    public void SteeringParts()
    {
        //Parents the lights, mirrors and screen stb to the steering control body
        bodyTransform.transform.GetChild(11).GetChild(motoParts[11]).transform.GetChild(0).transform.parent = actualSteeringTransform.transform.GetChild(2).transform;
        // For slots 11, 12 and 19 the first child of the fitted variant, not the whole slot, moves
        // under the steering node's third child; each such variant needs that child or GetChild
        // throws.
        bodyTransform.transform.GetChild(12).GetChild(motoParts[12]).transform.GetChild(0).transform.parent = actualSteeringTransform.transform.GetChild(2).transform;
        bodyTransform.transform.GetChild(19).GetChild(motoParts[19]).transform.GetChild(0).transform.parent = actualSteeringTransform.transform.GetChild(2).transform;

        //Attach the handle bar damper and wheel to the steering body
        for (int i = (motoParts.Length - 1); i > -1; i--)
        {
            if (i == 0 || i == 1 || i == 2 || i == 4 || i == 9 || i == 11 || i == 14)
            {
                if (bodyTransform.transform.GetChild(i).transform.GetChild(motoParts[i]).tag != "Fairing")
                {
                    bodyTransform.transform.GetChild(i).transform.parent = actualSteeringTransform;
                }
            }
        }

        //Custom added rotation for the 3d models with an offset default center of rotation
        if (!randomColorsButStock)
        {
            //Change the rotation of the steering control node
            actualSteeringTransform.localRotation = Quaternion.Euler(actualSteeringTransform.localEulerAngles.x, actualSteeringTransform.localEulerAngles.y, steeringAddedAngle);
        }
        else //Random custom added rotation for the 3d models with an offset default center of rotation
        {
            int steeringYaw = 0;
            if (Random.value > 0.5f)
            {
                steeringYaw = 25;
            }
            else
            {
                steeringYaw = -25;
            }
            actualSteeringTransform.localRotation = Quaternion.Euler(actualSteeringTransform.localEulerAngles.x, steeringYaw, steeringAddedAngle);
        }
        //Sets up player dynamic mirrors
        MirrorSetup();
    }

    public void HidePartsWhileRiding()
    {
        int exception = 4; //Exception for the body or main shape as it has the camera track attatched
        // Only the first 12 body children are toggled, and slot 4 stays visible.
        for (int i = 0; i < 12; i++)
        {
            if (i != exception)
            {
                bodyTransform.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void ShowHiddenParts()
    {
        // Re-enables the same 12 children, including slot 4, which was never hidden.
        for (int i = 0; i < 12; i++)
        {
            bodyTransform.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void MirrorSetup()
    {
        // GetComponentsInChildren skips inactive objects by default, so only visible variants are
        // refreshed; an active rearLightScript must exist under the bike.
        mirrorScript = GetComponentsInChildren<MirrorScript>();
        foreach (MirrorScript MirrorScript in mirrorScript)
        {
            MirrorScript.SetMirrorPos();
        }

        RearLightScript = GetComponentInChildren<rearLightScript>();
        RearLightScript.SetRearLightPos();
        if (selectedCustomPart == 0)
        {
            firstCustomPart = true;
        }
        else
        {
            firstCustomPart = false;
        }

        // With 4 variants in the slot, index 3 is the last.
        if (selectedCustomPart == bodyTransform.transform.GetChild(selectedCustomCategory).childCount - 1)
        {
            lastCustomPart = true;
        }
        else
        {
            lastCustomPart = false;
        }
    }

    public void PartChanger()
    {
        // Returns before touching the hierarchy for the 200 sentinel; otherwise it hides every
        // variant in the slot and shows the previewed one, writing nothing to prefs.
        if (selectedCustomCategory == 200) return;
        foreach (Transform child in bodyTransform.transform.GetChild(selectedCustomCategory).transform)
        {
            child.gameObject.SetActive(false);
        }
        bodyTransform.transform.GetChild(selectedCustomCategory).transform.GetChild(selectedCustomPart).gameObject.SetActive(true);
        MirrorSetup();
    }

    void UpdateBikeStats()
    {
        // Each upgrade level adds upgradePercentage percent of the full range: range 100 to 200, 2
        // speed upgrades and upgradePercentage 5 give 100 * 2 * 5 / 100 = +10. Speed upgrades
        // raise both acceleration and top speed.
        motoFinalAcceleration = motoAcceleration + (gameManagerSingleton.motoMaxAcc - gameManagerSingleton.motoMinAcc) * motoSpeedUpgrade * upgradePercentage / 100;
        motoFinalTopSpeed = motoTopSpeed + (gameManagerSingleton.motoMaxSpd - gameManagerSingleton.motoMinSpd) * motoSpeedUpgrade * upgradePercentage / 100;
        motoFinalBrakePower = motoBrakePower + (gameManagerSingleton.motoMaxBrk - gameManagerSingleton.motoMinBrk) * motoBrakesUpgrade * upgradePercentage / 100;
        motoFinalSensitivity = motoSensitivity + (gameManagerSingleton.motoMaxSen - gameManagerSingleton.motoMinSen) * motoHandlingUpgrade * upgradePercentage / 100;
    }

    public void CustomizeSelectHandleBars()
    {
        // Every selector first reverts an unbought preview in the current slot, then sets the
        // labels and the slot index before CustomizeSelect; slot numbers don't follow menu order,
        // e.g. Exhaust is 3 and Shocks 17.
        RevertCustomPart();
        selectedCategory = "C_HandleBars";
        selectedCategoryString = "Handlebars";
        selectedCustomCategory = 0;
        CustomizeSelect();
    }

    public void CustomizeSelectFrontLights()
    {
        RevertCustomPart();
        selectedCategory = "C_FrontLights";
        selectedCategoryString = "Headlight";
        selectedCustomCategory = 1;
        CustomizeSelect();
    }

    public void CustomizeSelectInstruments()
    {
        RevertCustomPart();
        selectedCategory = "C_Instruments";
        selectedCategoryString = "Instruments";
        selectedCustomCategory = 2;
        CustomizeSelect();
    }

    public void CustomizeSelectFrontFender()
    {
        RevertCustomPart();
        selectedCategory = "C_FrontFender";
        selectedCategoryString = "Front Fender";
        selectedCustomCategory = 4;
        CustomizeSelect();
    }

    public void CustomizeSelectRearFender()
    {
        RevertCustomPart();
        selectedCategory = "C_RearFender";
        selectedCategoryString = "Rear Fender";
        selectedCustomCategory = 5;
        CustomizeSelect();
    }

    public void CustomizeSelectSideCovers()
    {
        RevertCustomPart();
        selectedCategory = "C_SideCovers";
        selectedCategoryString = "Side Panels";
        selectedCustomCategory = 6;
        CustomizeSelect();
    }

    public void CustomizeSelectSeat()
    {
        RevertCustomPart();
        selectedCategory = "C_Seat";
        selectedCategoryString = "Seat";
        selectedCustomCategory = 7;
        CustomizeSelect();
    }

    public void CustomizeSelectTank()
    {
        RevertCustomPart();
        selectedCategory = "C_Tank";
        selectedCategoryString = "Tank";
        selectedCustomCategory = 8;
        CustomizeSelect();
    }

    public void CustomizeSelectForks()
    {
        RevertCustomPart();
        selectedCategory = "C_Forks";
        selectedCategoryString = "Forks";
        selectedCustomCategory = 9;
        CustomizeSelect();
    }

    public void CustomizeSelectRearSuspension()
    {
        RevertCustomPart();
        selectedCategory = "C_Swingarm";
        selectedCategoryString = "Swingarm";
        selectedCustomCategory = 10;
        CustomizeSelect();
    }

    public void CustomizeSelectShocks()
    {
        RevertCustomPart();
        selectedCategory = "C_Shocks";
        selectedCategoryString = "Shocks";
        selectedCustomCategory = 17;
        CustomizeSelect();
    }

    public void CustomizeSelectBrakes()
    {
        RevertCustomPart();
        selectedCategory = "C_Brakes";
        selectedCategoryString = "Front Brake";
        selectedCustomCategory = 11;
        CustomizeSelect();
    }

    public void CustomizeSelectWheels()
    {
        RevertCustomPart();
        selectedCategory = "C_Wheels";
        selectedCategoryString = "Wheels";
        selectedCustomCategory = 12;
        CustomizeSelect();
    }

    public void CustomizeSelectIntake()
    {
        RevertCustomPart();
        selectedCategory = "C_Intake";
        selectedCategoryString = "Intake";
        selectedCustomCategory = 16;
        CustomizeSelect();
    }

    public void CustomizeSelectMotor()
    {
        RevertCustomPart();
        selectedCategory = "C_Motor";
        selectedCategoryString = "Engine";
        selectedCustomCategory = 13;
        CustomizeSelect();
    }

    public void CustomizeSelectExhaust()
    {
        RevertCustomPart();
        selectedCategory = "C_Exhaust";
        selectedCategoryString = "Exhaust";
        selectedCustomCategory = 3;
        CustomizeSelect();
    }

    public void CustomizeSelectMirrors()
    {
        RevertCustomPart();
        selectedCategory = "C_Mirrors";
        selectedCategoryString = "Mirrors";
        selectedCustomCategory = 14;
        CustomizeSelect();
    }

    public void CustomizeSelectRearLight()
    {
        RevertCustomPart();
        selectedCategory = "C_RearLight";
        selectedCategoryString = "Rear Light";
        selectedCustomCategory = 15;
        CustomizeSelect();
    }

    public void CustomizeSelectRearBrake()
    {
        RevertCustomPart();
        selectedCategory = "C_RBrakes";
        selectedCategoryString = "Rear Brake";
        selectedCustomCategory = 18;
        CustomizeSelect();
    }

    public void CustomizeSelectTyres()
    {
        RevertCustomPart();
        selectedCategory = "C_Tyres";
        selectedCategoryString = "Tyres";
        selectedCustomCategory = 19;
        CustomizeSelect();
    }

    public void CustomizeSelectNone()
    {
        RevertCustomPart();
        selectedCategory = "C_None";
        selectedCategoryString = "Select Category";
        // 200 is a sentinel for "no category"; CustomizeSelect and PartChanger skip it.
        selectedCustomCategory = 200;
        CustomizeSelect();
    }

    public void CustomizeSelect()
    {
        if (selectedCustomCategory != 200)
        {
            // The preview starts at the fitted part, which becomes lastOwnedPart, and the slot key
            // is built before PartChanger and CustomizerText use them.
            selectedCustomPart = motoParts[selectedCustomCategory];
            lastOwnedPart = selectedCustomPart;
            selectedCategoryKey = motoPartsKey + selectedCustomCategory;
            PartChanger();
            CustomizerText();
            // Preview and lastOwnedPart are equal here, so select starts off.
            CheckSelectAvailability();

        }
        else
        {
            // With no category the UI shows help text and offers neither buy nor select.
            owned = true;
            canSelect = false;
            partDescription = "Select a category to customize from the lower menu bar \n \n Use the camera icon to switch views";
            partStockOrNot = string.Empty;
            canBuy = false;
            canSelect = false;
        }
    }

    public void NextCustomPart()
    {
        // Stops at the last variant. CustomizerCheck runs here and again inside CustomizerText.
        if (selectedCustomPart + 1 < bodyTransform.transform.GetChild(selectedCustomCategory).childCount)
        {
            selectedCustomPart++;
            PartChanger();
            CustomizerCheck();
            CustomizerText();
        }
    }

    public void PreviousCustomPart()
    {
        // Stops at stock, index 0.
        if (selectedCustomPart > 0)
        {
            selectedCustomPart--;
            PartChanger();
            CustomizerCheck();
            CustomizerText();
        }
    }

    public void RevertCustomPart()
    {
        // Only re-shows the fitted part when the preview differs, so after a buy or select the new
        // part stays in place.
        if (selectedCustomPart != lastOwnedPart)
        {
            selectedCustomPart = lastOwnedPart;
            PartChanger();
        }
    }

    public bool CustomizerCheck()
    {
        // Every variant must carry BikePartInfo or the reads below throw.
        BikePartInfo BikePartInfo = bodyTransform.transform.GetChild(selectedCustomCategory).transform.GetChild(selectedCustomPart).transform.GetComponent<BikePartInfo>();
        partDescription = BikePartInfo.partDescription;
        selectedCustomPartPrice = BikePartInfo.partPrice;
        selectedCustomPartName = bodyTransform.transform.GetChild(selectedCustomCategory).transform.GetChild(selectedCustomPart).gameObject.name;

        // A part counts as owned if its owned key exists, it is stock, or it costs 0; the result
        // goes into owned and is returned, and an unowned part also disables select.
        if (GamePlayerPrefs.HasKey(selectedCategoryKey + "_" + selectedCustomPart + "_Owned") || selectedCustomPart == 0 || selectedCustomPartPrice == 0)
        {
            owned = true;
            CheckSelectAvailability();
            return true;
        }
        else
        {
            owned = false;
            canSelect = false;
            return false;
        }

    }

    void CustomizerText()
    {
        // Refreshes owned, price and name first so the branches below describe the previewed part.
        CustomizerCheck();
        if (selectedCustomPart == 0)
        {
            partStockOrNot = "Stock";
        }
        else
        {
            partStockOrNot = string.Empty;
        }
        // Affordable prices show green and others red, e.g. price 1200 with 1000 cash is red; when
        // owned the color keeps its last value.
        if (owned || selectedCustomPartPrice == 0)
        {
            partCostString = "Owned";
            canBuy = false;
        }
        else
        {
            partCostString = gameManagerSingleton.Instance.CurrencyToString(selectedCustomPartPrice);
            canBuy = true;
            currency = GamePlayerPrefs.GetInt("Currency", 0);
            if (selectedCustomPartPrice <= currency)
            {
                partCostColor = greenC;
            }
            else
            {
                partCostColor = redC;
            }
        }
    }

    public void CheckSelectAvailability()
    {
        // Select is offered only for an owned part that is not already fitted.
        if (!owned || selectedCustomPart == lastOwnedPart)
        {
            canSelect = false;
        }
        else
        {
            canSelect = true;
        }
    }

    public void SelectSelectedPart()
    {

        // Writes and saves the fitted index before MotoPartsCheck reads it back into motoParts; no
        // ownership or currency check happens here, so callers must gate it through canSelect.
        GamePlayerPrefs.SetInt(selectedCategoryKey, selectedCustomPart);
        GamePlayerPrefs.Save();
        canSelect = false;
        // This is updated before CustomizerText, so the fitted part offers no select and a later
        // RevertCustomPart keeps the new choice.
        lastOwnedPart = selectedCustomPart;
        CustomizerText();
        // PartsActivator then enables the part; the previous one stays hidden because PartChanger
        // hid it during the preview.
        MotoPartsCheck();

        gameManagerSingleton.Instance.MenuClick();
    }

    public void BuySelectedPart()
    {
        // Buying also fits the part: owned key, name key and fitted index are saved together, and
        // the name key is what CheckMotoPartsForPossibleChanges compares later.
        currency = GamePlayerPrefs.GetInt("Currency", 0);
        if (currency >= selectedCustomPartPrice)
        {
            gameManagerSingleton.Instance.CurrencyTake(selectedCustomPartPrice);
            owned = true;
            canSelect = false;
            GamePlayerPrefs.SetInt(selectedCategoryKey + "_" + selectedCustomPart + "_Owned", 1);
            GamePlayerPrefs.SetString(selectedCategoryKey + "_" + selectedCustomPart + "_Name", selectedCustomPartName);
            GamePlayerPrefs.SetInt(selectedCategoryKey, selectedCustomPart);
            GamePlayerPrefs.Save();
            lastOwnedPart = selectedCustomPart;
            CustomizerText();
            MotoPartsCheck();
            gameManagerSingleton.Instance.MenuClick();
        }
        else
        {
            // Unlike BuyMotorcycle, the prompt opens at once, e.g. price 800 with 500 cash asks
            // for 300 more.
            gameManagerSingleton.Instance.DualConfirmScreenEnable("You need an extra " + (gameManagerSingleton.Instance.CurrencyToString(selectedCustomPartPrice - currency)) + " for this purchase. \n \n Do you want to buy some cash now?", "currencyScreenEnable");
        }
    }

    void UpdateUpgraderScript()
    {

    }
}
