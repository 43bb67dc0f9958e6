/*
 * Component with an empty OnEnable; it has no runtime effect.
 */
using UnityEngine;

public class NpcSpawner : MonoBehaviour {

	void OnEnable ()
	{
	}
}
