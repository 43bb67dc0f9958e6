using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lays a road of pooled tiles, one stack per tile kind; each new tile is placed at the end point
/// of the previous one, so currentTile must be set before Start runs.
/// </summary>
public class PathManager : MonoBehaviour {


	public GameObject[] tilePrefabs;
	public GameObject currentTile;

	//reference to the instance (singleton method)
	private static PathManager instance;

	//because all the tiles are created at game start, I decided to use a stack
	//instead of an array. Since its created at game start and destroyed at game end.
	//So I need the last tile that has been given a spot in the world. I can push this
	//tile on the stack and when I need a new tile, I just call pop on the stack and
	//that gives me the first tile I can use.
	//keep track of different stacks for each tile

	//keep track of left tiles
	private Stack<GameObject> leftTiles = new Stack<GameObject>();
	//keep track of straight tiles
	private Stack<GameObject> straightTiles = new Stack<GameObject>();
	//keep track of right tiles
	private Stack<GameObject> rightTiles = new Stack<GameObject>();
	//keep track of crossRoad tiles
	private Stack<GameObject> crossRoadTiles = new Stack<GameObject>();

	//because this class accesses the private stacks, I need to setup properties
	//so other classes can access these stacks.

	public Stack<GameObject> LeftTiles{
		get
		{
			return leftTiles;
		}
		set
		{
			leftTiles = value;
		}
	}

	public Stack<GameObject> StraightTiles{
		get
		{
			return straightTiles;
		}
		set
		{
			straightTiles = value;
		}
	}

	public Stack<GameObject> RightTiles{
		get
		{
			return rightTiles;
		}
		set
		{
			rightTiles = value;
		}
	}

	public Stack<GameObject> CrossRoadTiles{
		get
		{
			return crossRoadTiles;
		}
		set
		{
			crossRoadTiles = value;
		}
	}

	//singleton method
	public static PathManager Instance{
		get
		{
			if (instance == null) {
				// Looked up lazily on first use, so calls made before any PathManager exists
				// return null.
				instance = GameObject.FindObjectOfType<PathManager>();
			}
			return instance;

		}
	}//end of singleton getter


	// Use this for initialization
	void Start () {

		//before spawning tiles. need to create some first
		CreateTiles (100);

		//spawn 50 tiles in the beginning
		for (int i = 0; i < 50; i++) {

			//call the spawnTile class first to activate and place any tile that was
			//registered when the tiles were created
			SpawnTile();

		}//end of for loop


	}//end of Start
	
	
	/// <summary>
	/// Adds amount tiles to each of the four stacks, 4 * amount instances in all, so
	/// CreateTiles(100) makes 400 objects. tilePrefabs needs at least four entries in the order
	/// left, straight, right, crossroad.
	/// </summary>
	public void CreateTiles(int amount){

		//create and inactivate all tiles at the start of the game, 
		//and update the tiles when they are needed to spawn
		//these tiles will always be at this point in the game
		//they will not be destroyed, but re-positioned
		for (int i = 0; i < amount; i++) {
			//create a left tile
			leftTiles.Push(Instantiate(tilePrefabs[0]) as GameObject);
			//create a straight tiles
			straightTiles.Push(Instantiate(tilePrefabs[1]) as GameObject);
			//create a right tile
			rightTiles.Push(Instantiate(tilePrefabs[2]) as GameObject);
			//create a crossroad tile
			crossRoadTiles.Push(Instantiate(tilePrefabs[3]) as GameObject);

			//turn off tile at the peek of the stack (last in)
			leftTiles.Peek().SetActive(false);
			// Peek is the tile just pushed, so each new instance is switched off before the next
			// one is made.
			straightTiles.Peek().SetActive(false);
			rightTiles.Peek().SetActive(false);
			crossRoadTiles.Peek().SetActive(false);
		}

	}//end of CreateTiles


	/// <summary>
	/// Pops one random tile kind, activates it and puts it at the first grandchild of currentTile,
	/// which then becomes currentTile, so each call adds one tile to the end of the road.
	/// </summary>
	public void SpawnTile(){

		//check for stack count, if it falls to 0, add some more stuff to the stacks, so there is always something to pop off
		if (leftTiles.Count == 0 || straightTiles.Count == 0 || rightTiles.Count == 0 || crossRoadTiles.Count == 0) {
			//call create tiles to make tile again
			CreateTiles (10);
		}//end of if statement

		//randomly find a tile to spawn
		int tileToSpawn = Random.Range (0, 4);


		//if statement, depending on the tile, we use the corresponding stack
		//after the tile is popped, we place the tile in the world.
		if (tileToSpawn == 0) { //go to the left
			//get the inactive tile
			GameObject tile = leftTiles.Pop ();

			//activate the tile
			tile.SetActive (true);

			//Move the inactive tile to the position of the current tile
			//everything is relative to position. Each tile has the next tile coming from its current position
			//Transform.position property sets and returns the position as a global coordinate
			tile.transform.position = currentTile.transform.GetChild (0).transform.GetChild (0).position;

			//the new tile is now the active tile
			currentTile = tile;


		} else if (tileToSpawn == 1) { //straight
			// The branches differ only in which stack they pop; the refill above guarantees none
			// of them is empty here.
			GameObject tile = straightTiles.Pop ();
			tile.SetActive (true);
			// Only the position is copied, not the rotation, so turn tiles join at the end point
			// but keep their prefab orientation.
			tile.transform.position = currentTile.transform.GetChild (0).transform.GetChild (0).position;
			currentTile = tile;
		} else if (tileToSpawn == 2) { //go to the right
			GameObject tile = rightTiles.Pop ();
			tile.SetActive (true);
			tile.transform.position = currentTile.transform.GetChild (0).transform.GetChild (0).position;
			currentTile = tile;
		} else if (tileToSpawn == 3) { //cross road
			GameObject tile = crossRoadTiles.Pop ();
			tile.SetActive (true);
			tile.transform.position = currentTile.transform.GetChild (0).transform.GetChild (0).position;
			currentTile = tile;
		}
	}//end of SpawnTile


}//end of PathManager
