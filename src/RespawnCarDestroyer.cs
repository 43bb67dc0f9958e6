/*
 * When a collider tagged car enters this trigger, it is sent ClearCars, with no error if nothing
 * on it handles that message.
 */
using UnityEngine;

public class RespawnCarDestroyer : MonoBehaviour
{
	
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "car") {
			other.gameObject.SendMessage("ClearCars", SendMessageOptions.DontRequireReceiver);
		}
	}
}
