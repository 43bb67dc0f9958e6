/*
 * Picks the game-over backdrop from the game mode: the hospital for Endless, the city cafe for
 * Time Trial and Free Ride; any other mode leaves both as placed.
 */
using UnityEngine;

public class GameOverBackGroundChooser : MonoBehaviour {
	
	public GameObject hospital;
	public GameObject cityCafe;
	
	void Awake () 
	{
		if(gameManagerSingleton.Instance.gameMode=="Endless")
		{
			hospital.SetActive(true);
			cityCafe.SetActive(false);
		}
		else if(gameManagerSingleton.Instance.gameMode=="TimeTrial" || gameManagerSingleton.Instance.gameMode=="FreeRide")
		{
			hospital.SetActive(false);
			cityCafe.SetActive(true);
		}
	}
}
