/*
 * Plays the crash sound on the first four collisions and on every collision with a car-tagged
 * object; each car hit also adds 3 to accidentSeverity.
 */
using UnityEngine;

public class crashSoundScript : MonoBehaviour {

    public int ithurts;

    void OnCollisionEnter(Collision col){
        if (ithurts < 4 || col.gameObject.tag == "car"){
            gameManagerSingleton.Instance.PlayCrashSound();
            ithurts++;
        }
        if (col.gameObject.tag == "car"){
            gameManagerSingleton.Instance.accidentSeverity += 3.0f;
        }
    }

}
