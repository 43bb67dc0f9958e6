using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Put on each tile. When the player leaves its trigger it asks for one new tile ahead and, two
/// seconds later, puts itself back in the matching pool.
/// </summary>
public class PathScript : MonoBehaviour {


	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}//end of Update

	//when collider is exited by the player
	void OnTriggerExit(Collider other){

		//check if the collided object was the player
		if (other.tag == "Player") {

			//spawn a new tile
			PathManager.Instance.SpawnTile ();

			//fall down
			StartCoroutine(FallDown());

		}//end of if statement


	}//end of OnTriggerExit

	//coroutine to make tiles fall
	IEnumerator FallDown(){

		//wait for 2 seconds
		yield return new WaitForSeconds (2.0f);

		//Push the tile i the corresponding stack 
		switch (gameObject.name) {
		// Pools are chosen by instance name, so renaming a prefab sends its clones to the default
		// branch and they stay active and are never reused.
		case "PathStraight(Clone)":
			// Pushed before it is switched off; the tile is inactive before SpawnTile can pop it
			// again, because the coroutine runs this case without yielding.
			PathManager.Instance.StraightTiles.Push(gameObject);
			//turn off the physics object
			gameObject.SetActive(false);
			break;

		case "PathRight(Clone)":
			PathManager.Instance.RightTiles.Push(gameObject);
			gameObject.SetActive(false);
			break;

		case "PathLeft(Clone)":
			PathManager.Instance.LeftTiles.Push(gameObject);
			gameObject.SetActive(false);
			break;

		case "PathCrossRoad(Clone)":
			PathManager.Instance.CrossRoadTiles.Push(gameObject);
			gameObject.SetActive(false);
			break;

		default:
			break;

		}//end of switch
	}//end of FallDown coroutine
}//end of PathScript
