/*
 * Moves this object to the position of the MotorcycleControlPrefab scene object every frame, found
 * once by name in Start; rotation is not copied.
 */
using UnityEngine;

public class motorcycleExternalTriggerScript : MonoBehaviour
{
    public Transform triggerTransform, motorcycleTransform;

    void Start()
    {
        triggerTransform = transform;
        motorcycleTransform = GameObject.Find("MotorcycleControlPrefab").transform;
    }

    void Update()
    {
        triggerTransform.position = motorcycleTransform.position;
    }
}
