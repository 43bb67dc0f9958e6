/*
 * Turns the camera container left or right while a look button is held and eases it back. LookLeft
 * and LookRight set flags and LookAhead clears both. Update picks a yaw target from the flags,
 * keeping the initial x and z angles, then slerps the local rotation toward it each frame.
 */
using UnityEngine;

public class lookAroundScript : MonoBehaviour {

    public bool lookLeft;
    public bool lookRight;
    public float lookAt;
    public Transform cameraContainerTransform;
    public Transform currentCameraContainerTransform;
    public Quaternion cameraContainerInitialRotation;
    public Quaternion lookTarget;
    public bool autoCenter = true;
    public float lookAngle = 40f;
    public float lookSpeed = 4f;


    // Use this for initialization
    void Awake () {

        //Get the initial rotation of the cameraContainer
        cameraContainerTransform = transform;
        cameraContainerInitialRotation = cameraContainerTransform.localRotation;
    }

    void Update () {
        // Holding both clears both flags, and lookTarget keeps its previous value for this frame.
        if (lookLeft && lookRight) {
            lookAt = 0;
            LookAhead();
        }
        else if (lookLeft) {
            lookAt = -lookAngle;
            lookTarget = Quaternion.Euler(cameraContainerInitialRotation.eulerAngles.x, lookAt, cameraContainerInitialRotation.eulerAngles.z);
        }
        else if (lookRight) {
            lookAt = lookAngle;
            lookTarget = Quaternion.Euler(cameraContainerInitialRotation.eulerAngles.x, lookAt, cameraContainerInitialRotation.eulerAngles.z);
        }
        else if (autoCenter) {
            lookAt = 0;
            lookTarget = Quaternion.Euler(cameraContainerInitialRotation.eulerAngles.x, lookAt, cameraContainerInitialRotation.eulerAngles.z);
        }
        else if (!autoCenter) {
            lookTarget = cameraContainerTransform.localRotation;
        }

        // Uses the fixed time step, not the frame time: with a 0.02 step and lookSpeed 4, each
        // frame closes 8% of the remaining angle.
        cameraContainerTransform.localRotation = Quaternion.Slerp(cameraContainerTransform.localRotation, lookTarget, Time.fixedDeltaTime * lookSpeed);
    }

    public void LookLeft () {
        lookLeft = true;
    }

    public void LookAhead () {
        lookRight = false;
        lookLeft = false;
    }
    public void LookRight () {
        lookRight = true;
    }
}
