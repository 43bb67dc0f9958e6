/*
 * A trigger that marks its parent car's lane as occupied when another car, or sometimes a road
 * spawner, enters it, then turns itself off.
 */
using UnityEngine;

public class LaneCheckerScript : MonoBehaviour {
	private carControlScript CarControlScript;
	public GameObject carParent;
	public string carParentName;
	public string carInLaneName;

	// Use this for initialization
	void Start () {
		CheckParentData();
	}

	private void CheckParentData(){
		CarControlScript = carParent.GetComponent <carControlScript>();

		carParentName = carParent.name;
	}
	
	void OnTriggerEnter (Collider other) {
		// Re-reads the parent data in case the trigger fires before Start has run.
		if (CarControlScript == null ){
			CheckParentData();
		}

		string otherTag = other.gameObject.tag;
		// Spawners always count on difficulty 0, count with a 30% chance on difficulty 1, and
		// never count above that.
		if (otherTag == "car" || (otherTag == "RoadSpawner" && (gameManagerSingleton.Instance.difficultyLevel == 0 || (gameManagerSingleton.Instance.difficultyLevel == 1 && Random.value < 0.3f)))){
			// Skips the parent car itself by comparing names.
			if (other.gameObject.name != carParentName){
				carInLaneName = other.gameObject.name;
				CarControlScript.laneOccupied = true;
				gameObject.SetActive(false);
			}
		}
	}
}
