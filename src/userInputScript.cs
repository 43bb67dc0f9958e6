/*
 * Steers with device tilt. Start stores the resting accelerometer reading, with z negated, as a
 * baseline. Each frame, the difference from that baseline moves the object sideways by x times
 * sensitivity once its squared magnitude reaches tiltThreshold (0.02, a magnitude of about 0.14).
 * Forward motion of speed units per second is always applied.
 */
using UnityEngine;

public class userInputScript : MonoBehaviour {
    public Vector3 defaultAcceleration;
    public float speed = 5.0f;
    public float tiltThreshold = 0.02f;
    public float sensitivity = 1.0f; 

    // Start is called when the game starts.
    void Start ()
    {
        defaultAcceleration = new Vector3(Input.acceleration.x,
                                            Input.acceleration.y,
                                            -1.0f * Input.acceleration.z);
    }
 
    // Update is called once per frame.
    void Update ()
    {
        Vector3 tilt = new Vector3 (Input.acceleration.x,
                                        Input.acceleration.y,
                                        -1.0f * Input.acceleration.z);
 
        tilt -= defaultAcceleration;
 
        if (tilt.sqrMagnitude >= tiltThreshold)
            transform.Translate (tilt.x*sensitivity, 0.0f, 0.0f);
 
        transform.Translate (0.0f, 0.0f, speed * Time.deltaTime);
    }
}
