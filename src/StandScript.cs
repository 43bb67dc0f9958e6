using UnityEngine;

public class StandScript : MonoBehaviour {
    private Transform stand;
    public int rotationSpeed = 20;

	// Use this for initialization
	void Start () {
        stand = transform;
	}

	// Update is called once per frame
    void Update () {
        // Turns about local Z at rotationSpeed degrees per second, independent of frame rate.
        stand.Rotate(0, 0, -rotationSpeed * Time.deltaTime);
	}
}
