/*
 * Drives the in-race HUD and the pause menu for the motorcycle scene. Start reads the game mode,
 * difficulty, units and steering choice from gameManagerSingleton, hides widgets that mode does
 * not use, and finds MotorycleInputScript and lookAroundScript in the scene. UI button handlers
 * swap button sprites and pass presses on to those two scripts, while Update polls the input
 * script each frame to refresh speed, score, timers and popups. Pause, restart and menu methods
 * manage Time.timeScale, audio, Everyplay recording and scene loads, so Start must have run before
 * any handler fires.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameGUIScript : MonoBehaviour 
{

	public Canvas pauseMenu;

    /// <summary>
    /// ReturnPress checks this: on resume the HUD child is reshown only while it is true.
    /// </summary>
    public bool guiOfficiallyEnabled;
				
	/// <summary>
	/// Set on each Update while the wheelie timer is visible, so the score stays green at low speed
	/// during a wheelie.
	/// </summary>
	private bool wheelie;

	//BUTTONS
	public Image accelerateButton;
	public Image brakeButtonTilt;
	public Image brakeButtonSlide;
	public Image brakeButtonTouch;
	public Image touchLeftButton;
	public Image touchRightButton;

	private Sprite engineControlButton;
	private Sprite engineControlButtonPressed;
	private bool freeRide;
	private int difficultyLevel;
	public Text difficultyLevelText;
	
	public int currentLevel;
	public int quality;

	
	private GameObject motoControl;

	//SPEED VALUES
	public Text speedText;
	public float speedValue;
	private Color speedOriginalColor;

	//DISTANCE VALUES
	public Text distanceTitle;
	public Text distanceText;
	public float distanceValue;
	private Color distanceOriginalColor;
	private float topDistance;
	
	//TIME VALUES
	public Text timeTitleText;
	public Text timeRidenText;
	public float timeRidenValue;
	
	//HIGH SPEED VALUES
	public Text highSpeedText;
	public Text highSpeedValueText; 
	private Color highSpeedOriginalColor;
	public float highSpeedValue;
	
	//WHEELIE VALUES
	public Text wheelieText;
	public Text wheelieValueText;
	private Color wheelieOriginalColor;
	public float wheelieValue;
	public float topWheelieLength;
	
	//OVERTAKES VALUES
	public Text overtakesValueText;
	public Text overtakesScoreText;
	public int overtakesValue;
	/// <summary>
	/// Holds the previous frame's overtake count, so Update can spot a change and show the popup
	/// once per overtake.
	/// </summary>
	public int oldovertakesValue;
	
	//COMBO VALUES
	public Text comboText;
	public Text comboValue;
	
	//SCORE
	public Text scoreText;
	public Text scoreValue;
	private Color scoreOriginalColor;
	/// <summary>
	/// Latch that lets one parking trigger show its popup only once; it clears when the input
	/// script reports the trigger as off.
	/// </summary>
	private bool parkingScored;
	
	//MEASURING UNITS
	private string units;
	/// <summary>
	/// Holds 1 for "Km/h" and 0.621371 otherwise. It scales only the displayed speed and distance,
	/// so the colour thresholds stay in km/h.
	/// </summary>
	private float unitMultiplier;
	
	//STEERING INPUT BUTTONS
	public GameObject TiltButtons;
	public GameObject SlideButtons;
	public GameObject TouchButtons;
	public Slider TiltSlider;
	/// <summary>
	/// Together with touch, this encodes the steering mode picked in Start: slider for slide, touch
	/// for touch, neither for tilt.
	/// </summary>
	private bool slider;
	private bool touch;
	
	private string qualityKey = "Quality";
	
	public Transform thisGUI;
	
	//script references
	private MotorycleInputScript motorycleInputScript;
	private lookAroundScript LookAroundScript;
	
	
	void Awake()
	{
		// Time.timeScale carries over between scene loads, so this undoes a pause left at 0 before
		// this scene loaded.
		Time.timeScale = 1;
	}
	
	void Start () 
	{

		// Free Ride hides the timing, distance, high-speed and wheelie readouts; the score value
		// itself is hidden further down.
		if(gameManagerSingleton.Instance.gameMode=="FreeRide")
		{
			freeRide = true;
			scoreText.text="Free Ride";
			highSpeedText.enabled = false;
      		highSpeedValueText.enabled = false;
			timeRidenText.enabled = false;
			timeTitleText.enabled = false;
			distanceTitle.enabled = false;
			distanceText.enabled = false;
			wheelieText.enabled = false;
			wheelieValueText.enabled =false;

		}
		else
		{
			freeRide = false;
		}
		
		difficultyLevel = gameManagerSingleton.Instance.difficultyLevel;
		engineControlButton = gameManagerSingleton.Instance.engineControlButton;
		engineControlButtonPressed = gameManagerSingleton.Instance.engineControlButtonPressed;

		currentLevel = gameManagerSingleton.Instance.trackLevelID;
	
		pauseMenu.enabled = false;
		thisGUI = transform;
		
		// The original colours are cached before Update recolours the texts, so they can be
		// restored when a highlight ends.
		highSpeedOriginalColor = highSpeedText.color;
		wheelieOriginalColor = wheelieText.color;
		speedOriginalColor = speedText.color;
		distanceOriginalColor = distanceText.color;
		scoreOriginalColor = scoreValue.color;
				
		overtakesValueText.text = "Close Call!";
		overtakesScoreText.text = "+ 100";

		comboText.enabled = false;
		comboText.color = Color.yellow;
		comboValue.enabled = false;
		comboValue.color = Color.green;
		overtakesValueText.enabled = false;
		overtakesScoreText.enabled = false;
		difficultyLevelText.enabled=false;
		
		if(gameManagerSingleton.Instance.gameMode=="TimeTrial")
		{
			timeTitleText.text="Time Left";
		}
		else if(gameManagerSingleton.Instance.gameMode=="Endless")
		{
			timeRidenText.enabled=false;
			timeTitleText.enabled=false;
		}
		else if(gameManagerSingleton.Instance.gameMode=="FreeRide")
		{
			scoreValue.enabled=false;
		}
		
		motoControl = GameObject.Find("MotorcycleControlPrefab");
		motorycleInputScript = motoControl.GetComponent<MotorycleInputScript>();
		// This path uses fixed child indices, so the prefab hierarchy must keep this shape or
		// GetChild throws.
		LookAroundScript = motoControl.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<lookAroundScript>();
		
		// Personal bests are read once here; Update turns the distance green once it passes
		// topDistance.
		topDistance = GamePlayerPrefs.GetFloat("TopDistance",0.0f);
		topWheelieLength = GamePlayerPrefs.GetFloat("TopWheelieTime",0.0f);
		
		units=gameManagerSingleton.Instance.measuringUnitsText.text;
		if(units=="Km/h")
		{
			unitMultiplier=1.0f;
		}
		else
		{
			unitMultiplier=0.621371f;
		}

		// Any text other than "TILT" or "TOUCH" falls through to the slide layout.
		if(gameManagerSingleton.Instance.SteeringInputButtonText.text=="TILT")
		{
			TiltButtons.SetActive(true);
			SlideButtons.SetActive(false);
			TouchButtons.SetActive(false);

			slider=false;
			touch=false;
		}
		else if(gameManagerSingleton.Instance.SteeringInputButtonText.text=="TOUCH")
		{
			TiltButtons.SetActive(false);
			SlideButtons.SetActive(false);
			TouchButtons.SetActive(true);

			slider=false;
			touch=true;
		}
		else
		{
			TiltButtons.SetActive(false);
			SlideButtons.SetActive(true);
			TouchButtons.SetActive(false);

			slider=true;
			touch=false;
		}
	}
	
	public void AcceleratorPress()
	{
		accelerateButton.sprite=engineControlButtonPressed;
		motorycleInputScript.AcceleratorPress();
	
}

	public void AcceleratorRelease()
{
		accelerateButton.sprite=engineControlButton;
		motorycleInputScript.AcceleratorRelease();
	}
	
	/// <summary>
	/// The mode flags set in Start decide which brake image changes; the input script gets the same
	/// BrakePress call in every mode.
	/// </summary>
	public void BrakePress()
	{
		if(slider)
		{
			brakeButtonSlide.sprite=engineControlButtonPressed;
		}
		else if(touch)
		{
			brakeButtonTouch.sprite=engineControlButtonPressed;
		}
		else
		{
			brakeButtonTilt.sprite=engineControlButtonPressed;
		}
		
		motorycleInputScript.BrakePress();
	}
	
	public void BrakeRelease()
	{
		if(slider)
		{
			brakeButtonSlide.sprite=engineControlButton;				
		}
		else if(touch)
		{
			brakeButtonTouch.sprite=engineControlButton;				
		}
		else
		{
			brakeButtonTilt.sprite=engineControlButton;				
		}
		
		
		motorycleInputScript.BrakeRelease();			
	}

	public void TouchLeftPress()
	{
		touchLeftButton.sprite=engineControlButtonPressed;
		motorycleInputScript.TouchLeftPress();			
	}
	
	public void TouchRightPress()
	{
		touchRightButton.sprite=engineControlButtonPressed;
		motorycleInputScript.TouchRightPress(); 			
	}
	
	public void TouchLeftRelease()
	{
		touchLeftButton.sprite=engineControlButton;
		motorycleInputScript.TouchLeftRelease();			
	}
	
	public void TouchRightRelease()
	{
		touchRightButton.sprite=engineControlButton;
		motorycleInputScript.TouchRightRelease();
	}
	
	public void WheeliePress()
	{
		motorycleInputScript.StartWheelie();		
	}
	
	public void LookLeft()
	{
		LookAroundScript.LookLeft();
	}
	
	public void LookRight()
	{
		LookAroundScript.LookRight();
	}
	
	public void LookAhead()
	{
		LookAroundScript.LookAhead();
	}	
	
	

	
	/// <summary>
	/// Shows the difficulty label for one second, and any level other than 2 shows the Toddler
	/// text. WaitForSeconds runs on scaled time, so a pause stretches the display.
	/// </summary>
	public IEnumerator ShowDifficultyLevel()
	{
		if(difficultyLevel==2)
		{
			difficultyLevelText.text = "Extreme\nMode";
		}
		else
		{
			difficultyLevelText.text = "Difficulty:\nToddler";
		}
	    difficultyLevelText.enabled = true;
	    yield return new WaitForSeconds(1);
	    difficultyLevelText.enabled = false;
	}
	
	void Update () 
	{
		
		
		
		// Input speed is multiplied by 3.6 (m/s to km/h) before the unit multiplier is applied;
		// for example, 50 gives 180, which shows as 112 with the 0.621371 multiplier.
		speedValue=(motorycleInputScript.speed*3.6f);
		speedText.text = (Mathf.Round(speedValue*unitMultiplier))+units;

		if(!freeRide)
		{
			scoreValue.text = motorycleInputScript.score.ToString("0");
			
			wheelieValue = motorycleInputScript.sessionOnOneWHeel;
			
			
			// Splits seconds into mm:ss; for example, 75.5 gives mins 1 and secs 15, shown as
			// "01:15".
			int mins = Mathf.FloorToInt(wheelieValue / 60F);
    		int secs = Mathf.FloorToInt(wheelieValue - mins * 60);
			wheelieValueText.text=string.Format("{0:00}:{1:00}", mins, secs);
		
			wheelieText.enabled=motorycleInputScript.wheelieTiming;
			wheelieValueText.enabled=motorycleInputScript.wheelieTiming;
		
			if(wheelieText.enabled==true)
			{
				wheelie=true;
				// Green marks a wheelie that lasts longer than the value in timeOnOneWheel.
				if(wheelieValue>motorycleInputScript.timeOnOneWheel)
				{
					wheelieText.color=Color.green;
					wheelieValueText.color=Color.green;
				}
				else
				{
					wheelieValueText.color=wheelieOriginalColor;
					wheelieText.color=wheelieOriginalColor;
				}
				
				// The warning angle is 70 on difficulty 0 and 73 on difficulty 1, and difficulty 2
				// never shows TOO HIGH. The colour is reassigned above on every frame, so the red
				// check passes again each frame and the red is reapplied.
				if((motorycleInputScript.wheelieAngle >70f && difficultyLevel==0) || (motorycleInputScript.wheelieAngle>73f && difficultyLevel==1))
				{
					if(wheelieText.color!=Color.red)
					{
						wheelieText.text="TOO HIGH!!";
						wheelieText.color=Color.red;
						wheelieText.fontSize=34;
					}
				}
				else
				{
					// The text is compared first, so the font size is set only when switching back
					// from the warning.
					if(wheelieText.text!="SKY HIGH!")
					{
						wheelieText.text="SKY HIGH!";
						wheelieText.fontSize=32;
					}
				}
	
			}
			else
			{
				wheelie=false;
			}
		
			// Compared against the km/h value before unit conversion. Above 160 both speed and
			// score turn green; above 100 only the score does.
			if(speedValue>160.0f)
			{
				speedText.color=Color.green;
				scoreValue.color=Color.green;
			}
			else if(speedValue>100.0f)
			{
				speedText.color=highSpeedOriginalColor;
				scoreValue.color=Color.green;
			}
			else
			{
				speedText.color=speedOriginalColor;
				if(wheelie==false)
				{
					scoreValue.color=scoreOriginalColor;
				}
				else
				{
					scoreValue.color=Color.green;
				}
			}

			// Rounded to two decimals: 1.23456 becomes Round(123.456) = 123, which gives 1.23.
			distanceValue=Mathf.Round(motorycleInputScript.distanceRiden*100f*unitMultiplier)/100f;
			if(units=="Km/h")
      		{
			   distanceText.text = distanceValue+"km";
     	     }
      		else
      		{
           	  distanceText.text = distanceValue+"m";
			}
			
			if(distanceValue>topDistance)
			{
				distanceText.color=Color.green;
			}
			else
			{
				distanceText.color = distanceOriginalColor;
			}
		
			timeRidenValue = motorycleInputScript.timeRiden;
			if(gameManagerSingleton.Instance.gameMode=="TimeTrial")
			{
				// Time Trial counts down from 90 seconds and clamps at 0. For example, 70 ridden
				// leaves 20, coloured yellow, and under 15 it turns red; nothing here resets the
				// colour once it is set.
				timeRidenValue=90.0f-timeRidenValue;
				if(timeRidenValue<0.0f)
				{
					timeRidenValue=0.0f;
				}
				else
				{
					if(timeRidenValue<15.0f)
					{
						timeRidenText.color = Color.red;
					}
					else if(timeRidenValue<30.0f)
					{
						timeRidenText.color = Color.yellow;
					}
				}
			}
			
			int minutes = Mathf.FloorToInt(timeRidenValue / 60);
    		int seconds = Mathf.FloorToInt(timeRidenValue - minutes * 60);
			timeRidenText.text=string.Format("{0:00}:{1:00}", minutes, seconds);
		
			highSpeedValue = motorycleInputScript.sessionRidenHigh;
			int highSpeedMinutes = Mathf.FloorToInt(highSpeedValue / 60);
    		int highSpeedSeconds = Mathf.FloorToInt(highSpeedValue - highSpeedMinutes * 60);
			highSpeedValueText.text=string.Format("{0:00}:{1:00}", highSpeedMinutes, highSpeedSeconds);
		
			highSpeedText.enabled = motorycleInputScript.highSpeed;
			highSpeedValueText.enabled = motorycleInputScript.highSpeed;
			if(highSpeedText.enabled==true)
			{
				if(highSpeedValue>motorycleInputScript.timeRidenHigh)
				{
					highSpeedText.color=Color.green;
					highSpeedValueText.color=Color.green;
				}
				else
				{
					highSpeedText.color=highSpeedOriginalColor;
					highSpeedValueText.color=highSpeedOriginalColor;				
				}
			}
			// Any change in the overtake count triggers the popup, not only an increase.
			oldovertakesValue=overtakesValue;
			overtakesValue = motorycleInputScript.overtakes;
			if(overtakesValue!=oldovertakesValue)
			{
				if(motorycleInputScript.highWheelie)
				{
					overtakesValueText.text = "Manic Overtake!";
				}
				else
				{
					overtakesValueText.text = "Close Call!";
				}
				overtakesScoreText.text = motorycleInputScript.overtakeString;
				StartCoroutine(CloseCall(1));

				// The combo popup appears only from the second overtake in a chain, and its text
				// shows the combo count.
				if(motorycleInputScript.overtakeCombo>1)
				{
					comboValue.text=motorycleInputScript.overtakeCombo.ToString();
					StartCoroutine(Combo());
				}
			}
			
			// The popup stays for 0.8 s (CloseCall(2)) and shows the parking score reported by the
			// input script.
			if(motorycleInputScript.parkingTriggered==true && parkingScored==false)
			{
				parkingScored=true;
				overtakesValueText.text = "Manic!";
				overtakesScoreText.text = "+ "+motorycleInputScript.parkingScore;
				StartCoroutine(CloseCall(2));
			}
			else if(motorycleInputScript.parkingTriggered==false)
			{
				parkingScored=false;
			}
		}
		
	}
	
	/// <summary>
	/// Copies the slider value into the input script on each physics step, only in slide mode;
	/// other modes leave tiltSliderValue untouched.
	/// </summary>
	void FixedUpdate()
	{
		if(slider)
		{
			motorycleInputScript.tiltSliderValue = TiltSlider.value;
		}
	}

	/// <summary>
	/// Shows the overtake popup for 0.4 s per unit of duration, so 1 gives 0.4 s and 2 gives 0.8 s.
	/// </summary>
	IEnumerator CloseCall(int duration)
	{
	    overtakesValueText.enabled = true;
		overtakesScoreText.enabled = true;
	    yield return new WaitForSeconds(0.4f*duration);
	    overtakesValueText.enabled = false;
		overtakesScoreText.enabled = false;
	}
	
	/// <summary>
	/// Keeps the combo texts up for the input script's comboTimeSinceLast, read when the coroutine
	/// starts. They hide only if the combo has dropped to 0 by then; otherwise they stay until a
	/// later run sees 0.
	/// </summary>
	IEnumerator Combo()
	{
		comboText.enabled = true;
		comboValue.enabled = true;
		yield return new WaitForSeconds(motorycleInputScript.comboTimeSinceLast);
		if(motorycleInputScript.overtakeCombo==0)
		{
			comboText.enabled = false;
			comboValue.enabled=false;
		}
	}	
	
	/// <summary>
	/// Saves the current quality level under "Quality", then loads scene index 0.
	/// </summary>
	public void SaveOptions()
	{
		quality=QualitySettings.GetQualityLevel();
		Debug.Log(quality);
		GamePlayerPrefs.SetInt(qualityKey, quality);
		GamePlayerPrefs.Save();
		Application.LoadLevel(0);
	}

	
	/// <summary>
	/// Time scale is reset first so the fade's WaitForSeconds can elapse after a pause; then
	/// recording stops and currentLevel reloads by build index.
	/// </summary>
	public void restartLevel()
	{
		Time.timeScale = 1.0f;
		
		if(Everyplay.IsRecordingSupported())
		{
			Everyplay.StopRecording();
		}
		StartCoroutine(WaitAndLoad (currentLevel));
	}
	
	
	/// <summary>
	/// Saves the distance, starts the fade and waits for the duration that BeginFade returns before
	/// loading.
	/// </summary>
	IEnumerator WaitAndLoad(int level)
	{
		motorycleInputScript.SaveDistance();
		float fadeTime = GameObject.Find("FPSandFadeContainer").GetComponent<fadeScript>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
		
        Application.LoadLevel(level);
	}
	
	/// <summary>
	/// Saves the distance before leaving and restores the time scale, which a call from the pause
	/// menu would otherwise leave at 0.
	/// </summary>
	public void MainMenu()
	{

		motorycleInputScript.SaveDistance();
		Time.timeScale = 1.0f;
		if(Everyplay.IsRecordingSupported())
		{
			if(Everyplay.IsPaused()||Everyplay.IsRecording())
			{
				Everyplay.StopRecording();
			}
		}

		Application.LoadLevel("MainMenu");
		
	}
	
	/// <summary>
	/// Follows the same steps as MainMenu but loads the ShowRoom scene.
	/// </summary>
	public void Showroom()
	{
		motorycleInputScript.SaveDistance();
		Time.timeScale = 1.0f;
		if(Everyplay.IsRecordingSupported())
		{
			if(Everyplay.IsPaused()||Everyplay.IsRecording())
			{
				Everyplay.StopRecording();
			}
		}

		Application.LoadLevel("ShowRoom");
		
	}

	public void OptionsPress()
	{
		gameManagerSingleton.Instance.OptionsScreenEnable();
	}
	
	/// <summary>
	/// Freezes time and audio and flags the input script as paused; this object's child 0, the HUD,
	/// is hidden while the pause canvas shows.
	/// </summary>
	public void PausePress()
	{
		pauseMenu.enabled=true;
		Time.timeScale = 0.0f;
		AudioListener.pause=true;
		motorycleInputScript.paused=true;
		
		transform.GetChild(0).gameObject.SetActive(false);
		
		if(Everyplay.IsSupported())
		{
			Everyplay.PauseRecording();
		}
	}
	
	/// <summary>
	/// Undoes PausePress. The HUD comes back only if guiOfficiallyEnabled is set, so a HUD hidden
	/// on purpose stays hidden.
	/// </summary>
	public void ReturnPress()
	{
		Time.timeScale = 1.0f;
		AudioListener.pause=false;
		motorycleInputScript.paused=false;
		pauseMenu.enabled=false;
		if(guiOfficiallyEnabled)
		{
			transform.GetChild(0).gameObject.SetActive(true);
			
		}

		if(Everyplay.IsSupported())
		{
			Everyplay.ResumeRecording();
		}
	}
	
	public void ExitGame()
	{
		Application.Quit();
	}
}
