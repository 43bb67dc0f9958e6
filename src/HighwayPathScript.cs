/*
 * Each highway tile watches the road spawner trigger, tells HighwayPathManager which tile is
 * active and which was just left, and on exit asks it to spawn the next tile. While the spawner is
 * inside, Update refills the tile with cars every ten seconds. Recycling runs through PushTile,
 * which the manager sends by message: it clears randomization and nearby cars, pushes the tile
 * back onto the manager stack picked by its prefab name, and deactivates it. Both the tile angle
 * and the target stack depend on the instance name matching a cloned prefab name exactly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HighwayPathScript : MonoBehaviour {
	public int timesPopped;
	public bool randomizable;
	private Transform tileTransform;
	private Transform leftSide;
	private Transform rightSide;
	public GameObject wrongWayHose;
	private string tileName;
	public int tileAngle;
	public bool firstTile;
	public float timeEnteredTile;
	public float currentTimeInTile;
	public int tileID;


	// Use this for initialization
	void Awake () {

		tileTransform = this.transform;

		// Both sides must be the second and third children of the first child, as RandomizeTile
		// and ClearRandomization message them.
		leftSide = tileTransform.GetChild (0).transform.GetChild(1);
		rightSide = tileTransform.GetChild (0).transform.GetChild(2);

		// The hose is a sibling of the end point that the manager reads at
		// GetChild(0).GetChild(0).GetChild(0) when placing the next tile.
		wrongWayHose = tileTransform.GetChild (0).transform.GetChild (0).transform.GetChild (1).transform.gameObject;

		tileName = this.gameObject.name;

        // Instantiated prefabs carry the "(Clone)" suffix; any other name leaves tileAngle at its
        // inspector value. A right turn adds 90, a half left turn adds -45.
        switch (name){
            case "StraightTileLOD(Clone)":
             tileAngle = 0;
             break;

            case "StraightTileTunnel(Clone)":
             tileAngle = 0;
             break;

            case "RightTurnTileLOD(Clone)":
             tileAngle = 90;
             break;

            case "LeftTurnTileLOD(Clone)":
             tileAngle = -90;
             break;

            case "HalfRightTurnTileLOD(Clone)":
             tileAngle = 45;
             break;

            case "HalfLeftTurnTileLOD(Clone)":
             tileAngle = -45;
             break;

        }
			
		}//end of Awake function	
	
	// Update is called once per frame
	void Update () {

		// Zero means the spawner is not inside. If it entered at 5.0, then at 15.1 the elapsed
		// 10.1 exceeds 10, so the clock restarts at 15.1 and more cars spawn.
		if (timeEnteredTile != 0) {
			currentTimeInTile = Time.time - timeEnteredTile;

			if (currentTimeInTile > 10) {
				timeEnteredTile = Time.time;
				HighwayPathManager.Instance.SpawnCars(gameObject,0);
			}
		}
	}	


		//randomizes sides of tile
		public void RandomizeTile()
		{
			if (randomizable == true)
			{
			leftSide.SendMessage("RandomizerRun");
			rightSide.SendMessage("RandomizerRun");
			}
		}

		void ClearRandomization()
		{
			if(randomizable == true)
			{
			leftSide.SendMessage("RandomizerClear");
			rightSide.SendMessage("RandomizerClear");
			}
		}

	void OnTriggerEnter (Collider other)
	{
		if(other.tag == "RoadSpawner")
		{
			HighwayPathManager.Instance.GetActiveTile (gameObject);
			wrongWayHose.SetActive (true);

			timeEnteredTile = Time.time;

			if (firstTile == true) {
				// A first tile can be entered at time zero, which Update would read as unoccupied;
				// 0.001 keeps it nonzero.
				timeEnteredTile = 0.001f;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		
		if (other.tag == "RoadSpawner") {

			// Resetting to zero stops the refill timer in Update.
			timesPopped++;
			timeEnteredTile = 0;

			//turn off wrong way hose
			wrongWayHose.SetActive(false);

			//push to highwaymanager
			HighwayPathManager.Instance.GetPreviousTile (gameObject);

			// GetPreviousTile must run first so that lastTile moves into tileBeforeLast; SpawnTile
			// then sends PushTile to that tile, two behind the one just left.
			HighwayPathManager.Instance.SpawnTile ();
			// SpawnTile has already added the new tile's angle. Leaving a right turn and spawning
			// a straight gives +0 then -90.
			HighwayPathManager.Instance.activeToLastTileAngle-=tileAngle;

		}//end of if statement
	} //end of OntriggerExit

	public int SendTileAngle(){
		return tileAngle;
	}

	public void PushCars (float radius){
		
		//get all colliders around the object;
		Collider[] colliders = Physics.OverlapSphere (gameObject.transform.position, radius);
		// DontRequireReceiver lets colliders that have no ClearCars handler ignore the message.
		for(int i = 0; i < colliders.Length ; i++){
			//send a message to each object in range so the car control script can clear itself

			colliders[i].SendMessage("ClearCars", SendMessageOptions.DontRequireReceiver); 

		}//end of for loop

	}//end of pushCars

    /// <summary>
    /// Works like PushTile after a two second delay, with larger radii. Half turns go into the same
    /// stacks as full turns, and the tunnel goes into the bridge stack that the manager fills from
    /// tilePrefabs[5].
    /// </summary>
    IEnumerator ClearTiles(){
        timeEnteredTile = 0;
        yield return new WaitForSeconds(2);

        ClearRandomization();
            switch (name)
            {
                case "StraightTileLOD(Clone)":
                    PushCars(300);
                    HighwayPathManager.Instance.HighwayStraightTiles.Push(gameObject);
                    break;

                case "StraightTileTunnel(Clone)":
                    PushCars(300);
                    HighwayPathManager.Instance.HighwayBridgeTiles.Push(gameObject);
                    break;

                case "RightTurnTileLOD(Clone)":
                    PushCars(400);
                    HighwayPathManager.Instance.HighwayRightTiles.Push(gameObject);
                    break;

                case "HalfRightTurnTileLOD(Clone)":
                    PushCars(430);
                    HighwayPathManager.Instance.HighwayRightTiles.Push(gameObject);
                    break;

                case "LeftTurnTileLOD(Clone)":
                    PushCars(400);
                    HighwayPathManager.Instance.HighwayLeftTiles.Push(gameObject);
                    break;

                case "HalfLeftTurnTileLOD(Clone)":
                    PushCars(430);
                    HighwayPathManager.Instance.HighwayLeftTiles.Push(gameObject);
                    break;

            }//end of switch

        wrongWayHose.SetActive(false);
        //turn off physics objects
        gameObject.SetActive(false);
    }

    IEnumerator ChooseCarsToPush()
    {
        timeEnteredTile = 0;
        yield return new WaitForSeconds(2);

        // Cars are cleared only if no spawner entered during the wait; the tile itself stays
        // active and is not pushed to any stack.
        if (timeEnteredTile == 0)
        {
            switch (gameObject.name)
            {

                case "StraightTileLOD(Clone)":
                    PushCars(200);
                    break;

                case "StraightTileTunnel(Clone)":
                    PushCars(200);
                    break;

                case "RightTurnTileLOD(Clone)":
                    PushCars(300);
                    break;

                case "LeftTurnTileLOD(Clone)":
                    PushCars(300);
                    break;

                case "HalfRightTurnTileLOD(Clone)":
                    PushCars(330);
                    break;

                case "HalfLeftTurnTileLOD(Clone)":
                    PushCars(330);
                    break;

            }//end of switch

        }
    }

    /// <summary>
    /// The pushed stack must be the one the manager pops for this prefab. A name outside the switch
    /// deactivates the tile without returning it to any stack.
    /// </summary>
    void PushTile(){

        timeEnteredTile = 0;

        if (timeEnteredTile == 0)
        {
           
            ClearRandomization();
            switch (name)
                {
                    case "StraightTileLOD(Clone)":
                        PushCars(250);
                        HighwayPathManager.Instance.HighwayStraightTiles.Push(gameObject);
                        break;

                    case "StraightTileTunnel(Clone)":
                        PushCars(250);
                        HighwayPathManager.Instance.HighwayBridgeTiles.Push(gameObject);
                        break;

                    case "RightTurnTileLOD(Clone)":
                        PushCars(350);
                        HighwayPathManager.Instance.HighwayRightTiles.Push(gameObject);
                        break;

                    case "LeftTurnTileLOD(Clone)":
                        PushCars(350);
                        HighwayPathManager.Instance.HighwayLeftTiles.Push(gameObject);
                        break;

                    case "HalfRightTurnTileLOD(Clone)":
                        PushCars(400);
                        HighwayPathManager.Instance.HighwayRightTiles.Push(gameObject);
                        break;

                    case "HalfLeftTurnTileLOD(Clone)":
                        PushCars(400);
                        HighwayPathManager.Instance.HighwayLeftTiles.Push(gameObject);
                        break;

                }//end of switch

            wrongWayHose.SetActive(false);
            //turn off physics objects
            gameObject.SetActive(false);
        }

    }

}
