/*
 * Keeps a child population container hidden until the motorcycle comes close, then shows it and
 * stops checking.
 */
using UnityEngine;

public class populatorActivator : MonoBehaviour {

    private Transform populator;
    public Transform motorcycleTransform;
    public float distanceFromPlayer;
    private GameObject populationContainer;

	private void Awake () {
        populator = transform;

        
        if (gameManagerSingleton.Instance.gameLevel) {
            motorcycleTransform = GameObject.Find("MotorcycleControlPrefab").transform;
        }
        

        populationContainer = transform.GetChild(0).transform.gameObject;
        populationContainer.SetActive(false);
	}

    private void OnEnable() {
        // Polls every 0.7 to 0.9 seconds. OnDisable cancels the poll and hides the container, so
        // re-enabling starts over.
        InvokeRepeating("CheckDistanceFromPlayer", 0, 0.7f + UnityEngine.Random.value * 0.2f);
    }

    private void OnDisable() {
        CancelInvoke();
        populationContainer.SetActive(false);
    }

    private void CheckDistanceFromPlayer() {

        if (gameManagerSingleton.Instance.gameLevel) {
            distanceFromPlayer = populator.position.SqrDistanceXZ(motorcycleTransform.position);
        } else {
            // Outside game levels no motorcycle is looked up, and the fixed value of 20 is under
            // the threshold, so the first check activates the container.
            distanceFromPlayer = 20f;
        }


        if (distanceFromPlayer < 40000f) {
            populationContainer.SetActive(true);
            CancelInvoke();
        }
    }
}
