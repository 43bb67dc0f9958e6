/*
 * Runs the garage menu. It keeps the selected motorcycle index, saved under "SelectedMotorcycle",
 * and uses SendMessage to tell the motoSpawner object to swap the shown bike, whose
 * motoStatsScript sits on the spawner's first child. Buttons cycle, buy, sell or select a bike, or
 * open other scenes after a fade, saving the index first where needed.
 */
using UnityEngine;
using System.Collections;

public class GarageScript : MonoBehaviour 
{
	public int selectedMotorcycle;
	public GameObject motospawner;

	
	private string selectedMotorcycleKey = "SelectedMotorcycle";
	
	void Start () 
	{	
		motospawner= GameObject.Find("motoSpawner");

		selectedMotorcycle = GamePlayerPrefs.GetInt(selectedMotorcycleKey,0);

		ChangeMotorcycleID(selectedMotorcycle);
	}

	public void ShowHints()
	{
		gameManagerSingleton.Instance.HintsCanvasEnable();
	}

	/// <summary>
	/// Wraps the index around the list: with 5 bikes, 5 becomes 0 and -1 becomes 4. Any index past
	/// the end resets to 0, not only one step past it.
	/// </summary>
	void ChangeMotorcycleID(int newSelectedMotorcycle)
	{
		if(newSelectedMotorcycle > gameManagerSingleton.Instance.motorcycleList.Length-1)
		{
			newSelectedMotorcycle = 0;
		}
		else if(newSelectedMotorcycle < 0)
		{
			newSelectedMotorcycle = (gameManagerSingleton.Instance.motorcycleList.Length-1);
		}
		
		selectedMotorcycle = newSelectedMotorcycle;
	}
	
	public void BuyThisMotorcycle()
	{
		motoStatsScript stats = motospawner.transform.GetChild(0).GetComponent<motoStatsScript>();

		string formatedPrice = gameManagerSingleton.Instance.CurrencyToString (stats.motoPrice);

		gameManagerSingleton.Instance.DualConfirmScreenEnable ("Do you want to buy this motorcycle for " + formatedPrice + "?", "ConfirmBuyMotorcycle");
	}
	
	public void SellThisMotorcycle()
	{
		motospawner.SendMessage("SellMotorcycle");	
	}

	public void NextMotorcycle()
	{
		ChangeMotorcycleID(selectedMotorcycle+1);

		GamePlayerPrefs.SetInt(selectedMotorcycleKey,selectedMotorcycle);
		
		motospawner.SendMessage("ChangeMotorcycle");	
	}

	public void PreviousMotorcycle()
	{
		ChangeMotorcycleID(selectedMotorcycle-1);

		GamePlayerPrefs.SetInt(selectedMotorcycleKey,selectedMotorcycle);
		
		motospawner.SendMessage("ChangeMotorcycle");	
	}

	/// <summary>
	/// An owned bike saves the index and opens track selection; any other bike falls through to the
	/// buy prompt.
	/// </summary>
	public void SelectMotorcycle()
	{	
		motoStatsScript stats = motospawner.transform.GetChild(0).GetComponent<motoStatsScript>();
		
		if(stats.motoOwned == true)
		{
			GamePlayerPrefs.SetInt(selectedMotorcycleKey,selectedMotorcycle);
			GamePlayerPrefs.Save();
			gameManagerSingleton.Instance.OpenTrackSelection ();
		}
		else
		{
			BuyThisMotorcycle ();
		}
	}

	public void Paintshop()
	{
		GamePlayerPrefs.SetInt(selectedMotorcycleKey,selectedMotorcycle);
		StartCoroutine(WaitAndLoad (5));
	}

	public void Tune()
	{
		GamePlayerPrefs.SetInt(selectedMotorcycleKey,selectedMotorcycle);
		// Tune and Customize load the same scene and differ only in this flag, which ShowRoom
		// reads later.
		gameManagerSingleton.Instance.garageTuning=true;
		StartCoroutine(WaitAndLoad(1));
	}
	
	public void Customize()
	{
		GamePlayerPrefs.SetInt(selectedMotorcycleKey,selectedMotorcycle);
		gameManagerSingleton.Instance.garageTuning=false;
		StartCoroutine(WaitAndLoad(1));
    }
	
	/// <summary>
	/// When not tuning, an owned bike gets a PartChanger message before the load; either way, scene
	/// 2 loads after the fade.
	/// </summary>
	public void ShowRoom()
	{
				
				if(gameManagerSingleton.Instance.garageTuning)
				{
					StartCoroutine(WaitAndLoad(2));	
				}
				else
				{
					GameObject shownMoto =GameObject.Find("motoSpawner").transform.GetChild(0).transform.gameObject;
					if(shownMoto.GetComponent<motoStatsScript>().owned)
					{
						shownMoto.SendMessage("PartChanger");
					}
			 	  StartCoroutine(WaitAndLoad(2));
				}
	}
    
	/// <summary>
	/// Waits half a second beyond the fade time before loading.
	/// </summary>
	IEnumerator WaitAndLoad(int level)
	{
		float fadeTime = GameObject.Find("FPSandFadeContainer").GetComponent<fadeScript>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime+0.5f);
		
        Application.LoadLevel(level);
	}
}
