using UnityEngine;
public class headMovementScript : MonoBehaviour {

    private Vector3 defaultAcceleration;

    // Use this for initialization
    void Start () {
        //get the device's initial resting position before you tilt the device
        defaultAcceleration =
            new Vector3(Input.acceleration.x, Input.acceleration.y, -1 * Input.acceleration.z);
    }

    // Update is called once per frame
    void Update () {
        //find the difference between the devices original resting position and the accelerometer
        //this will give you the magnitude to reorient the object by
        Vector3 accelAmount =
            new Vector3(Input.acceleration.x, Input.acceleration.y, -1 * Input.acceleration.z);
        accelAmount -= defaultAcceleration;
        Quaternion rotateAmount = Quaternion.
            Euler(accelAmount.x * 60, accelAmount.y * 60, accelAmount.z *60);
        // A frame-time factor below 1 eases toward the target instead of snapping to it.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotateAmount, Time.deltaTime);
    }
}
