/*
 * Holds the motorcycle, avatar and ragdoll object lists behind a lazily found shared instance.
 */
using UnityEngine;

public class MotoListContainer : MonoBehaviour {
	
	public GameObject[] motorcycleList;
	public GameObject[] avatarList;
	public GameObject[] ragdollList;
	
	private static MotoListContainer instance;
	
	public static MotoListContainer Instance {
		get {
			// Searches the scene again on each access while null, and returns null if no container
			// exists.
			if (instance == null) {
				instance = GameObject.FindObjectOfType<MotoListContainer>();
			}
			return instance;
		}
	}
}
