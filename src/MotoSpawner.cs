/*
 * Spawns one motorcycle prefab as a child of this object and manages its four paint colours. The
 * bike comes either from the saved selection index or at random from the game manager's list. Its
 * stats component gets the spawner's random flags, a scene-dependent tilt is applied, and colours
 * are loaded onto four chassis cubes whose shared materials hold the live paint. In the PaintShop
 * scene, Update compares those live colours with the committed ones in the four Color fields,
 * prices each changed slot, and mirrors the live colours onto opaque UI swatches. Confirm charges
 * the price and commits the live colours, while Cancel restores the committed ones; both save
 * under keys prefixed by the spawned object's name, then fade to ShowRoom.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MotoSpawner : MonoBehaviour
{
	public bool instantiated = true;
	public bool randomMotorcycle = false;
	public bool randomColorsButStock = false; // use random colours, but only stock parts
	/// <summary>
	/// PaintShopMenu reads the selected index under this same key string.
	/// </summary>
	private string selectedMotorcycleKey = "SelectedMotorcycle";
	private bool isShuttingDown = false;
	
	/// <summary>
	/// Index into gameManagerSingleton.Instance.motorcycleList, set in ChangeMotorcycle.
	/// </summary>
	public int selectedMotorcycle;
	/// <summary>
	/// ChangeMotorcycle overwrites this with the spawned object's name. It prefixes all twelve
	/// colour keys, so it must be set before LoadColors or SaveColors runs.
	/// </summary>
	public string selectedmotorcycleName = "TestMotoName";

	//color shop variables
	public int mainColPrice = 300;
	public int secColPrice = 200;
	public int detColPrice = 100;
	public int frmColPrice = 500;
	
	/// <summary>
	/// Committed colours: SaveColors stores these, Cancel restores them, and Update charges for any
	/// cube whose live colour differs from them.
	/// </summary>
	public Color mainCol;
	public Color secCol;
	public Color detCol;
	public Color frmCol;
	/// <summary>
	/// Filled in ChangeMotorcycle from the spawned bike's chassis. Their shared materials carry the
	/// colours being edited.
	/// </summary>
	public GameObject mainCube;
	public GameObject secCube;
	public GameObject detCube;
	public GameObject frmCube;	

	public GameObject go;
	public GameObject goToo;
	public float testFloat;
	public int[] motoPartsCopy;
	private motoStatsScript MotoStatsScript;
	public GameObject PadlockContainer;

	public int paintjobPrice;
	/// <summary>
	/// Each flag is 0 or 1 and is multiplied by its slot price in Update.
	/// </summary>
	int mainColChanged = 0;
	int secColChanged = 0;
	int detColChanged = 0;
	int frmColChanged = 0;
	public Text paintjobPriceText;

	public Image mCol;
	public Image sCol;
	public Image dCol;
	public Image fCol;
	/// <summary>
	/// Scratch copies, so alpha can be forced to 1 before a colour is shown on a swatch.
	/// </summary>
	Color inMCol;
	Color inSCol;
	Color inDCol;
	Color inFCol;

	void Awake ()
	{
		// Running in Awake means the bike, cubes and colours exist before any Start method runs.
		ChangeMotorcycle();
	}

	void Update ()
	{
		if (Application.loadedLevelName == "PaintShop")
		{
			// An exact Color comparison, so even a tiny change to a channel counts as a change and
			// is charged.
			if (mainCol != mainCube.renderer.sharedMaterial.color) mainColChanged = 1;
			else mainColChanged = 0;

			if (secCol != secCube.renderer.sharedMaterial.color) secColChanged = 1;
			else secColChanged = 0;

			if (detCol != detCube.renderer.sharedMaterial.color) detColChanged = 1;
			else detColChanged = 0;
			
			if (frmCol != frmCube.renderer.sharedMaterial.color) frmColChanged = 1;
			else frmColChanged = 0;

			// Worked example: if main and frame changed but the others did not, the price is 300*1
			// + 200*0 + 100*0 + 500*1 = 800. With no changes the price is 0, which
			// CallConfirmPaint treats as free.
			paintjobPrice = mainColPrice*mainColChanged + secColPrice*secColChanged + detColPrice*detColChanged + frmColPrice*frmColChanged;

			paintjobPriceText.text = "Cost: " + gameManagerSingleton.Instance.CurrencyToStringNoText(paintjobPrice);

			// Swatches
			inMCol = mainCube.renderer.sharedMaterial.color;
			// The swatch always shows the colour fully opaque, whatever alpha the material has.
			inMCol.a = 1;
			mCol.color = inMCol;

			inSCol = secCube.renderer.sharedMaterial.color;
			inSCol.a = 1;
			sCol.color = inSCol;

			inDCol = detCube.renderer.sharedMaterial.color;
			inDCol.a = 1;
			dCol.color = inDCol;

			inFCol = frmCube.renderer.sharedMaterial.color;
			inFCol.a = 1;
			fCol.color = inFCol;
		}
	}

	void ChangeMotorcycle()
	{
		// Destroy all children of this spawner
		foreach (Transform child in transform)
		{
			// Destroy takes effect at the end of the frame, so the old children still exist during
			// the rest of this method. The child lookups below run on go, not on this transform,
			// so they are unaffected.
			Destroy(child.gameObject);
		}
		
		// Choose a Motorcycle, either random or from the selected configuration
		if (!randomMotorcycle)
		{
			// A missing key gives index 0, the first entry in the list.
			if (!GamePlayerPrefs.HasKey(selectedMotorcycleKey)) selectedMotorcycle = 0; // Selected Motorcycle not loaded
			else selectedMotorcycle = GamePlayerPrefs.GetInt(selectedMotorcycleKey, 0); // Selected Motorcycle loaded
		}
		else selectedMotorcycle = Random.Range(0, gameManagerSingleton.Instance.motorcycleList.Length);

		instantiated = true;
		// In the random branch the integer Random.Range excludes its upper bound, so the index
		// stays within the list. A saved index must also lie within it.
		go = Instantiate(gameManagerSingleton.Instance.motorcycleList[selectedMotorcycle], transform.position, transform.rotation) as GameObject;
		go.transform.localScale = new Vector3(1, 1, 1); // ensure correct scale
		go.transform.parent = transform; // Set as a child, so it moves along with this spawner
		// The random flags are copied onto the stats component before activation and before the
		// two part calls, so those calls run with the spawner's settings in place.
		MotoStatsScript = go.GetComponent<motoStatsScript>();
		MotoStatsScript.randomMotorcycle = randomMotorcycle;
		MotoStatsScript.randomColorsButStock = randomColorsButStock;
		go.SetActive(true);
		MotoStatsScript.AllPartsDeactivator();
		MotoStatsScript.MotoPartsCheck();

		float initialZRotation = MotoStatsScript.initialZRotation;
		// The tilt is skipped in MainMenu and when the value is 0. In a game level, the rider
		// under a fixed child path of MotorcycleControlPrefab is also moved by the seat offset in
		// its own local space.
		if (initialZRotation != 0 && Application.loadedLevelName != "MainMenu")
		{
			go.transform.Rotate(Vector3.forward, initialZRotation);
			if (gameManagerSingleton.Instance.gameLevel)
			{
				Transform riderTransform = GameObject.Find("MotorcycleControlPrefab").transform.GetChild(0).GetChild(0).GetChild(1);
				riderTransform.Translate(MotoStatsScript.seatPosition);
			}
		}

		// Unity names an instantiated object after its prefab with "(Clone)" appended, and this
		// name becomes the saved-colour key prefix.
		selectedmotorcycleName = go.name;

		// Find the Cubes that act as Material placeholders
		Transform Chassis = go.transform.GetChild(2).transform;
		mainCube = Chassis.GetChild(0).gameObject;
		secCube = Chassis.GetChild(1).gameObject;
		detCube = Chassis.GetChild(2).gameObject;
		frmCube = Chassis.GetChild(3).gameObject;

		// Load colors from previous runs
		LoadColors();

		//first run stuff
		go.SendMessage("PartsDestructor");
		go.SendMessage("MirrorSetup");
	}

	void OnApplicationQuit()
	{
		isShuttingDown = true;
	}

	/// <summary>
	/// Forwards to the stats component of the bike spawned in ChangeMotorcycle.
	/// </summary>
	public void BuyMotorcycle()
	{
		MotoStatsScript.BuyMotorcycle();
	}

	public void SellMotorcycle()
	{
		MotoStatsScript.SellMotorcycle();
	}

	public void CallConfirmPaint()
	{
		// A zero price skips the dialog and applies the paint at once. Otherwise a confirm screen
		// shows the formatted price.
		if (paintjobPrice == 0) Confirm();
		else
		{
			string formattedPrice = gameManagerSingleton.Instance.CurrencyToString(paintjobPrice);
			gameManagerSingleton.Instance.DualConfirmScreenEnable("Do you want to apply the current paintjob for " + formattedPrice + "?", "ConfirmPaintMotorcycle");
		}
	}

	public void Confirm()
	{
		int currentCurrency = GamePlayerPrefs.GetInt("Currency", 0);
		// A price equal to the balance is allowed. Example: a price of 800 with a balance of 500
		// goes to the else branch, which asks for an extra 300.
		if (paintjobPrice <= currentCurrency)
		{
			gameManagerSingleton.Instance.CurrencyTake(paintjobPrice);
			
			//apply new colors to motorcycle
			mainCol = mainCube.renderer.sharedMaterial.color;
			secCol = secCube.renderer.sharedMaterial.color;
			detCol = detCube.renderer.sharedMaterial.color;
			frmCol = frmCube.renderer.sharedMaterial.color;
			SaveColors();
	
			StartCoroutine(WaitAndLoad("ShowRoom"));
		}
		else gameManagerSingleton.Instance.DualConfirmScreenEnable("You need an extra " + gameManagerSingleton.Instance.CurrencyToString(paintjobPrice - currentCurrency) + " to apply this color combination. \n \n Do you want to buy some cash now?", "currencyScreenEnable");
	}
	
	public void Cancel()
	{
		//revert to last held colors
		mainCube.renderer.sharedMaterial.color = mainCol;
		secCube.renderer.sharedMaterial.color = secCol;
		detCube.renderer.sharedMaterial.color = detCol;
		frmCube.renderer.sharedMaterial.color = frmCol;
		SaveColors();
		StartCoroutine(WaitAndLoad("ShowRoom"));
	}

	IEnumerator WaitAndLoad(string level)
    {
		// BeginFade(1) returns the fade duration, and the scene loads 0.5 seconds after that.
		float fadeTime = GameObject.Find("FPSandFadeContainer").GetComponent<fadeScript>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime + 0.5f);
        Application.LoadLevel(level);
	}

	public void LoadColors()
	{
		// A random bike never reads saved colours and gets fresh random ones instead.
		if(!randomMotorcycle)
		{
			// The frame red key's presence stands for the whole set, so all twelve keys are
			// assumed written together.
			if (GamePlayerPrefs.HasKey(selectedmotorcycleName + "FrmColorR")) //Colors are saved, load them
			{
				//actual color transfer
				mainCol.r = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "MainColorR");
				mainCol.g = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "MainColorG");
				mainCol.b = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "MainColorB");
				secCol.r = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "SecColorR");
				secCol.g = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "SecColorG");
				secCol.b = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "SecColorB");
				detCol.r = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "DetColorR");
				detCol.g = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "DetColorG");
				detCol.b = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "DetColorB");
				frmCol.r = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "FrmColorR");
				frmCol.g = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "FrmColorG");
				frmCol.b = GamePlayerPrefs.GetFloat(selectedmotorcycleName + "FrmColorB");

				mainCube.renderer.sharedMaterial.color = mainCol;
				secCube.renderer.sharedMaterial.color = secCol;
				detCube.renderer.sharedMaterial.color = detCol;
				frmCube.renderer.sharedMaterial.color = frmCol;
			}
			else //No colors stored, getting default colors
			{
				// The defaults come from the stats component and are not saved here.
				mainCol = MotoStatsScript.motoOriginalMainColor;
				secCol = MotoStatsScript.motoOriginalSecColor;
				detCol = MotoStatsScript.motoOriginalDetailColor;
				frmCol = MotoStatsScript.motoOriginalFrameColor;

				mainCube.renderer.sharedMaterial.color = mainCol;
				secCube.renderer.sharedMaterial.color = secCol;
				detCube.renderer.sharedMaterial.color = detCol;
				frmCube.renderer.sharedMaterial.color = frmCol;
			}
		}
		else //do only if random motorcycle
		{
			// Uses material rather than sharedMaterial, which gives this renderer its own
			// instance, so random colours don't alter the shared asset.
			mainCube.renderer.material.color = GetRandomHSV();
			secCube.renderer.material.color = GetRandomHSV();
			detCube.renderer.material.color = GetRandomHSV();
			frmCube.renderer.material.color = GetRandomHSV();
			
			mainCol = mainCube.renderer.material.color;
			secCol = secCube.renderer.material.color;
			detCol = detCube.renderer.material.color;
			frmCol = frmCube.renderer.material.color;
		}
	}

	Color GetRandomHSV()
	{
		// Hue covers the full range, saturation 0.2–0.8 and brightness 0.3–0.7. For example,
		// Random.value of 0.5 gives saturation 0.5 and brightness 0.5.
		HSBColor hsv = new HSBColor(Random.value, 0.2f+Random.value*0.6f, 0.3f+Random.value*0.4f); // ensures variety, i.e. no too-dark or too-saturated colors
		return hsv.ToColor();
	}

	public void SaveColors()
	{
		// Only r, g and b are stored. LoadColors likewise sets only those channels, so a loaded
		// colour keeps whatever alpha its field already had.
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "MainColorR", mainCol.r);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "MainColorG", mainCol.g);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "MainColorB", mainCol.b);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "SecColorR", secCol.r);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "SecColorG", secCol.g);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "SecColorB", secCol.b);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "DetColorR", detCol.r);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "DetColorG", detCol.g);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "DetColorB", detCol.b);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "FrmColorR", frmCol.r);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "FrmColorG", frmCol.g);
		GamePlayerPrefs.SetFloat(selectedmotorcycleName + "FrmColorB", frmCol.b);

		// Flushes all twelve keys to storage at once.
		GamePlayerPrefs.Save();
	}
}
