/*
 * Retires the starting road tile. Once the object named "MotorcycleControlPrefab" is more than 300
 * units ahead of it along z, every HighwayPathScript beneath the tile pushes its cars by 250. The
 * tile is then deactivated, which also stops Update so this happens once.
 */
using UnityEngine;

public class StartTileDestroyer : MonoBehaviour {
    private Transform motorcycleTransform;
    private Transform tileTransform;
    private HighwayPathScript[] pathScripts;
    
	void Start () {
        motorcycleTransform = GameObject.Find("MotorcycleControlPrefab").transform;
        tileTransform = transform;
        pathScripts = GetComponentsInChildren<HighwayPathScript>();
	}
	
	void Update () {
        if(motorcycleTransform.position.z - tileTransform.position.z > 300) {
            ClearCars();
        }
	}

    // Pushes all cars in the start tile away and disables the tile
    void ClearCars()
    {
        foreach (HighwayPathScript script in pathScripts)
		{
			script.PushCars(250);
		}
        gameObject.SetActive(false);
    }
}
