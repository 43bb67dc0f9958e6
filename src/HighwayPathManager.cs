using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Highway version: pools straight, left, right and bridge tiles, tags each with a running tileID,
/// and fills each new tile with traffic going this way and, when twoWay, the other way.
/// </summary>
public class HighwayPathManager : MonoBehaviour {


	/// <summary>
	/// Sum of tileAngle of the tiles ahead: SpawnTile adds the new tile's angle and the exit
	/// trigger takes the passed tile's angle away.
	/// </summary>
	public int activeToLastTileAngle;
	public int spawnedTiles;
	public bool twoWay;
	public bool twoInARow;
    /// <summary>
    /// True only while Start lays the first tiles; while set, SpawnCars also fills the other-way
    /// lanes and SpawnTile pools no old tiles.
    /// </summary>
    public bool firstTiles = true;
    public int lanesEachWay = 2;
	public GameObject[] tilePrefabs;
	public GameObject[] carPrefabs;
	public GameObject currentTile;
	public GameObject activeTile;
	public GameObject tileBeforeLast;
	public GameObject lastTile;
    public int startTiles;
    public int carDensity;
    public int startCars;
    public int carsLeftInStack;
    public int carsToSpawn;
    public int otherWaycarsToSpawn;
    public int totalTiles;
    /// <summary>
    /// Cycles 0 to 8 and picks which other-way spawn point the next respawned car uses.
    /// </summary>
    public int respawnOtherWayEnumerator;
    public int totalActiveTiles = 3;

	//reference to the instance (singleton method)
	private static HighwayPathManager instance;

	//If I can get a reference to the last tile instead of the empty game object or the previous tile, then should be able to find out where the space starts for 
	//the next tile to be made.

	//because all the tiles are created at game start, I decided to use a stack
	//instead of an array. Since its created at game start and destroyed at game end.
	//So I need the last tile that has been given a spot in the world. I can push this
	//tile on the stack and when I need a new tile, I just call pop on the stack and
	//that gives me the first tile I can use.
    private int lastRandomIndex;
    private float spawnLane;
    

	private Stack<GameObject> highwayStraightTiles = new Stack<GameObject>();
	private Stack<GameObject> highwayBridgeTiles = new Stack<GameObject>();
	private Stack<GameObject> highwayRightTiles = new Stack<GameObject>();
	private Stack<GameObject> highwayLeftTiles = new Stack<GameObject>();
	private Stack<GameObject> cars = new Stack<GameObject>();

	//because this class accesses the private stacks, I need to setup properties
	//so other classes can access these stacks.
	//highway stack for each type of tile.
	public static HighwayPathManager Instance{
		get
		{
			if (instance == null) {
				instance = GameObject.FindObjectOfType<HighwayPathManager>();
			}
			return instance;

		}
	}//end of singleton getter

	public Stack<GameObject> HighwayStraightTiles{
		get
		{
			return highwayStraightTiles;
		}
		set
		{
			highwayStraightTiles = value;
		}
	}

	public Stack<GameObject> HighwayBridgeTiles{
		get
		{
			return highwayBridgeTiles;
		}
		set
		{
			highwayBridgeTiles = value;
		}
	}


	public Stack<GameObject> HighwayRightTiles{
		get
		{
			return highwayRightTiles;
		}
		set
		{
			highwayRightTiles = value;
		}
	}


	public Stack<GameObject> HighwayLeftTiles{
		get
		{
			return highwayLeftTiles;
		}
		set
		{
			highwayLeftTiles = value;
		}
	}

	public Stack<GameObject> Cars{
		get
		{
			return cars;
		}
		set
		{
			cars = value;
		}
	}

		
	// Use this for initialization
	void Start () {
		//sets tile counter to one after randomizing their creation in the CreateTiles function

		totalTiles = 1;

		// Tiles come before cars and activeTile is set before the loop, so the first SpawnTile
		// calls have pools to pop from and a tile to compare with.
		CreateTiles (startTiles);

		CreateCars (startCars);

		activeTile = currentTile;
        if (twoWay)
        {
            SpawnOtherWayCars(currentTile, 0);
        }

        //spawn the active tiles in the beginning
        for (int j = 0; j < totalActiveTiles; j++) {

			//call the spawnTile class first to activate and place any tile that was
			//registered when the tiles were created
			SpawnTile();

		}//end of for loop

		firstTiles = false;

	}//end of Start

    private void Update()
    {
        carsLeftInStack = cars.Count;
    }

    public void CreateTiles(int amount){
		//create and inactivate all tiles at the start of the game, 
		//and update the tiles when they are needed to spawn
		//these tiles will always be at this point in the game
		//they will not be destroyed, but re-positioned


		for (int i = 0; i < amount; i++) {

			//create a straight tile
			highwayStraightTiles.Push(Instantiate(tilePrefabs[0]) as GameObject);

			highwayStraightTiles.Peek().SetActive(false);
			// tileID counts every tile made, over all four kinds, starting at 1 from Start.
			highwayStraightTiles.Peek().GetComponent<HighwayPathScript>().tileID = totalTiles;
			totalTiles++;

            // Random.Range with ints excludes the top value, so the left prefab is index 1 or 2,
            // the right prefab 3 or 4, and the bridge is always index 5.
            int leftIndex = UnityEngine.Random.Range (1, 3);
			int rightIndex = UnityEngine.Random.Range (3, 5);

			highwayLeftTiles.Push(Instantiate(tilePrefabs[leftIndex]) as GameObject);

			highwayLeftTiles.Peek ().SetActive (false);
			highwayLeftTiles.Peek().GetComponent<HighwayPathScript>().tileID = totalTiles;
			totalTiles++;

			highwayRightTiles.Push(Instantiate(tilePrefabs[rightIndex]) as GameObject);

			highwayRightTiles.Peek ().SetActive (false);
			highwayRightTiles.Peek().GetComponent<HighwayPathScript>().tileID = totalTiles;
			totalTiles++;

			highwayBridgeTiles.Push (Instantiate (tilePrefabs [5]) as GameObject);
			highwayBridgeTiles.Peek ().SetActive (false);
			highwayBridgeTiles.Peek().GetComponent<HighwayPathScript>().tileID = totalTiles;
			totalTiles++;
		}


	}//end of CreateTiles

	public void CreateCars(int amount){
		for (int i = 0; i < amount; i++) {
			int carIndex = Random.Range (0, carPrefabs.Length);
			cars.Push (Instantiate (carPrefabs [carIndex]) as GameObject);
			// Names restart at car0 on each call, so cars made by later calls share names with
			// earlier ones.
			cars.Peek ().name = "car" + i;
			cars.Peek ().SetActive (false);
		}
	}//end of CreateCars

	public void SpawnTile(){

        spawnedTiles++;
        //if statement to set tileEnded Value and pushtoTiles In HighwayPathScript to be true/active
        if (tileBeforeLast != null && tileBeforeLast != activeTile && firstTiles == false) {
			tileBeforeLast.SendMessage ("PushTile", SendMessageOptions.DontRequireReceiver);
		}

		//the tiles I'm placing needs to know where the last tile ended in the world

		//need to access transform component in order to find the last set point
		//get the child number 1 (child of current tile / EndPoint)
		Transform newPoint = currentTile.transform.GetChild (0).transform.GetChild (0).transform.GetChild(0); 


		//check for stack count, if it falls to 0, add some more stuff to the stacks, so there is always something to pop off
		if (highwayStraightTiles.Count == 0 || highwayRightTiles.Count == 0 || highwayLeftTiles.Count == 0 || highwayBridgeTiles.Count == 0) {
				//call create tiles to make tile again
				CreateTiles (2);
				Debug.Log ("Something went wrong, we just made a few more tiles");
		}//end of if statement

		//randomly find a tile to spawn
		int randomIndex = UnityEngine.Random.Range (0, 7);

		// Folding 1, 3 and 5 into 0, 2 and 4 means only 0, 2, 4 and 6 come from the first draw,
		// each 1 in 7 but straight 2 in 7; a bridge last time forces a straight now.
		if (randomIndex == 1) {
			randomIndex = 0;
		}
		if (lastRandomIndex == 6) {
			randomIndex = 0;
		}
		if (randomIndex == 3) {
            randomIndex = 2;
		}
		if (randomIndex == 5) {
			randomIndex = 4;
		}
		// The first two tiles of the run are always straight.
		if (spawnedTiles < 3) {
			randomIndex = 0;
		}
		else if(twoInARow == true && randomIndex == lastRandomIndex){
			if (randomIndex == 2 || randomIndex == 3) {
				int randomIndex2 = UnityEngine.Random.Range (2, 6);
				if (randomIndex2 < 4) {
					randomIndex = 0;
				} else {
					randomIndex = randomIndex2;
				}
			} else if (randomIndex == 4 || randomIndex == 5) {
				int randomIndex3 = UnityEngine.Random.Range (0, 4);
				if (randomIndex3 < 2) {
					randomIndex = 0;
				} else {
					randomIndex = randomIndex3;
				}
			}else if(randomIndex == 0){
				randomIndex = UnityEngine.Random.Range(2,6);
			}
		}

		// Turns get 3 extra cars on top of carDensity; straights and bridges get none.
		if (randomIndex == 0 || randomIndex == 1) {
		  //STRAIGHT TILE
			GameObject tile = highwayStraightTiles.Pop ();

            //I'm taking that position and applying it to the transform of the prefab.
            tile.transform.position = newPoint.position;
			tile.transform.rotation = newPoint.rotation;
			tile.SetActive (true); //<--prefabs get passed here as active
			currentTile = tile; //currentTile = tile which is new point that we are spawning

            SpawnCars(currentTile, 0);
        }
        //END of if statement for straight tiles
        else if (randomIndex == 2 || randomIndex == 3) {
		//LEFT TURN TILE
			GameObject tile = highwayLeftTiles.Pop();

			tile.transform.position = newPoint.position;
			tile.transform.rotation = newPoint.rotation;

			tile.SetActive (true);
			currentTile = tile;

                SpawnCars(currentTile, 3);

        }
        //END of if statement for left tiles
        else if (randomIndex == 4 || randomIndex == 5) {
		//RIGHT TURN TILE
		//get an inactive tile
            GameObject tile = highwayRightTiles.Pop ();

			//after popped tile, activate it and start using it.
			//make its position the same as the position of the new point (need child to access this information i need a reference to the end point)
			tile.transform.position = newPoint.position;
			tile.transform.rotation = newPoint.rotation;

			tile.SetActive (true);
			currentTile = tile;

               SpawnCars(currentTile, 3);
        }
        //END of if statement for right tiles
        else if (randomIndex == 6) {
		//BRIDGE TILE
            GameObject tile = highwayBridgeTiles.Pop ();

            tile.transform.position = newPoint.position;
			tile.transform.rotation = newPoint.rotation;

			tile.SetActive (true);
			currentTile = tile;
            SpawnCars(currentTile, 0);

        }//END of if statement for bridge tiles
    
                //tile after instantiated numeber goes into last random index for tile before
            if(lastRandomIndex / 2 == randomIndex / 2){
                twoInARow = true;
            }
            else{
                twoInARow = false;
            }

        lastRandomIndex = randomIndex;

		// Added after currentTile is set, so this is the angle of the tile just placed.
		activeToLastTileAngle += currentTile.GetComponent<HighwayPathScript> ().SendTileAngle();

	}//end of SpawnTile

	/// <summary>
	/// Called as each tile is left, so tileBeforeLast is always the tile left before the latest
	/// one.
	/// </summary>
	public void GetPreviousTile(GameObject tileToGet){
		tileBeforeLast = lastTile;
		lastTile = tileToGet;
	}

	/// <summary>
	/// Puts carDensity + extraCars - 1 cars on this tile's second child spawn points, never more
	/// than the pool holds; e.g. carDensity 5 on a turn gives 5 + 3 - 1 = 7 cars.
	/// </summary>
	public void SpawnCars(GameObject tile, int extraCars){

        Transform carSpawnTransform = tile.transform.GetChild(1).transform;
        
        // extraCars is dropped past 9 cars two-way or 12 one-way, which caps the count at the
        // spawn points the lane pattern covers.
        if ((twoWay && carDensity + extraCars >9) || (!twoWay && carDensity + extraCars > 12))
        {
            extraCars = 0;
        }

        carsToSpawn = carDensity + extraCars - 1;

        if (cars.Count < carsToSpawn)
        {
           carsToSpawn = cars.Count;
        }

            for (int i = 0; i < carsToSpawn; i++)
        {

        // Spawn point i belongs to lane i mod 3; one-way roads use -1, 0, 1 while two-way roads
        // use 0 and 1 only, as point 0, 3 and 6 move to other lanes.
        if ((((i == 0 || i == 3)||(i == 6 || i == 9)) && !twoWay))
        {
            spawnLane = -1f;
        }
        else if (i == 1 || i == 4 || i == 7 || i == 10 || (i == 0 && twoWay) || (i == 6 && twoWay)) {
            spawnLane = 0f; //left
        }
        else if (i == 2 || i == 5 || i == 8 || i == 11 || (i == 3 && twoWay)) {
            spawnLane = 1f; //right
            }

		//take a car from the pool
		GameObject currentCar = cars.Pop();
            Transform currenttransform = currentCar.transform;

            // Needs at least carsToSpawn child points under the spawn group, or GetChild throws.
            Transform spawnPoint = carSpawnTransform.GetChild(i);
		
		//activate the car
		currentCar.SetActive(true);
		//move the cars position and rotation to the path. Rotation is different because car depending on where they are spawned
		currenttransform.position = spawnPoint.position;
		currenttransform.rotation = spawnPoint.rotation;
           
			carControlScript currentScript = currentCar.GetComponent<carControlScript> ();
            currentScript.lane = spawnLane;
            currentScript.newlane = spawnLane;
            currentScript.currentChanginglane = spawnLane;
            currentScript.rightWay = true;




        }
        // This fills the other way on currentTile, which during Start is the tile just placed.
        if (twoWay && firstTiles == true)
        {
            SpawnOtherWayCars(currentTile, 0);
        }
    }//end of SpawnCars



    /// <summary>
    /// Same as SpawnCars for the oncoming side, using the third child's spawn points and marking
    /// cars rightWay false; capped at carDensity - 1 past 9.
    /// </summary>
    public void SpawnOtherWayCars(GameObject tile, int extraCars)
    {

        Transform carSpawnTransform = tile.transform.GetChild(2).transform;

        carsLeftInStack = cars.Count;

        if (carDensity + extraCars > 9)
        {
            extraCars = 0;
        }

        otherWaycarsToSpawn = carDensity + extraCars - 1;

        if (cars.Count < otherWaycarsToSpawn)
        {
            otherWaycarsToSpawn = cars.Count;
        }

        for (int i = 0; i < otherWaycarsToSpawn; i++)
        {

     if ((((i == 0) && !twoWay) || ((i == 3) && !twoWay) || ((i == 6) && !twoWay)))
     {
            spawnLane = -1f;
     }
     else if (i == 1 || i == 4 || i == 7 || (i == 0 && twoWay) || (i == 6 && twoWay)) {
        spawnLane = 0f; //left
     }
     else if (i == 2 || i == 5 || i == 8 || (i == 3 && twoWay)) {
        spawnLane = 1f; //right
     }

     //take a car from the pool
     GameObject currentCar = cars.Pop();
            Transform currenttransform = currentCar.transform;

     Transform spawnPoint = carSpawnTransform.GetChild(i);
		
		//activate the car
		currentCar.SetActive(true);
         //move the cars position and rotation to the path. Rotation is different because car depending on where they are spawned
        currenttransform.position = spawnPoint.position;
         currenttransform.rotation = spawnPoint.rotation;

            carControlScript currentScript = currentCar.GetComponent<carControlScript>();
            currentScript.lane = spawnLane;
            currentScript.newlane = spawnLane;
            currentScript.currentChanginglane = spawnLane;
            currentScript.rightWay = false;

    }

}



    /// <summary>
    /// Puts back one oncoming car two seconds later at the newest tile.
    /// </summary>
    public void RespawnOtherWayCar(){
        StartCoroutine(WaitForCarRespawn());  
    }

    IEnumerator WaitForCarRespawn()
    {
        yield return new WaitForSeconds(2);
        NowLetsActuallyRespawnTheOtherWayCars();
    }

    void NowLetsActuallyRespawnTheOtherWayCars(){

        carsLeftInStack = cars.Count;

        // With an empty pool it tries again every two seconds until a car is free.
        if (carsLeftInStack == 0)
        {
            
            StartCoroutine(WaitForCarRespawn());

        } else {

            Transform carSpawnTransform = currentTile.transform.GetChild(2).transform;

            int j = respawnOtherWayEnumerator;

            // Point 3 goes right, as it does in two-way SpawnOtherWayCars.
            if ((j == 7)  || (j == 0) || (j == 1) || (j == 4 )  || (j == 6))
            {
                spawnLane = 0f; //left
            }
            else if (j == 2 || j == 3 || j == 5 || j == 8)
            {
                spawnLane = 1f; //right
            }

            //take a car from the pool
            GameObject currentCar = cars.Pop();
            Transform currenttransform = currentCar.transform;

            Transform spawnPoint = carSpawnTransform.GetChild(j);

            //activate the car
            currentCar.SetActive(true);
            //move the cars position and rotation to the path. Rotation is different because car depending on where they are spawned
            currenttransform.position = spawnPoint.position;
            currenttransform.rotation = spawnPoint.rotation;

            carControlScript currentScript = currentCar.GetComponent<carControlScript>();
            currentScript.lane = spawnLane;
            currentScript.newlane = spawnLane;
            currentScript.currentChanginglane = spawnLane;
            currentScript.rightWay = false;

            respawnOtherWayEnumerator++;


            // Wraps after spawn point 8, so the third child needs at least 9 points.
            if (respawnOtherWayEnumerator >= 9)
            {
                respawnOtherWayEnumerator = 0;
            }
            
        }

    }

	public void GetActiveTile (GameObject activeT){
		activeTile = activeT;
	}
}
