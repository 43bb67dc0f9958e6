/*
 * Loads the Prime scene as soon as this object wakes.
 */
using UnityEngine;

public class primeLoaderScript : MonoBehaviour {

    void Awake() {
        Application.LoadLevel("Prime");
    }
	
	void Update () {
	
	}
}
