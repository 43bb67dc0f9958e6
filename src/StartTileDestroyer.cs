using UnityEngine;

public class StartTileDestroyer : MonoBehaviour {
    private Transform motorcycleTransform;
    private Transform tileTransform;
    private Component[] pathScript;
    
	void Start () {
        GameObject go_MotorcycleTransform = GameObject.Find("MotorcycleControlPrefab");

        motorcycleTransform = go_MotorcycleTransform.transform;
        tileTransform = transform;
        // Gathered once here, so paths added to the tile later are not pushed.
        pathScript = GetComponentsInChildren<HighwayPathScript>();
	}
	
	void Update () {
        // Fires when the rider is more than 300 units past the tile along Z. Disabling the object
        // stops Update, so this runs once.
        if(motorcycleTransform.position.z - tileTransform.position.z > 300) {
            ClearCars();
        }
	}

    // Pushes all cars in the start tile away and disables the tile
    void ClearCars()
    {
        foreach (HighwayPathScript script in pathScript)
		{
			script.PushCars(250);
		}
        gameObject.SetActive(false);
    }
}
