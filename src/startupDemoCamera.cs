/*
 * Runs an intro before play, with motorcycle input disabled and the game GUI hidden. The camera
 * walks up to the leaning, parked bike, and the bike rights itself while the camera moves to the
 * bike camera's pose. Then the hands slide into place and the steering straightens. Update steps
 * through these phases using walking, inPosition and steeringTime, and StartGame then restores the
 * bike, re-enables input and the GUI, and turns this camera off. A touch at any point jumps
 * straight to StartGame.
 */
using UnityEngine;
using System.Collections;

public class startupDemoCamera : MonoBehaviour {

    public Transform motorcycleTransform;
    public GameObject MotorcycleControlPrefab;
    public Quaternion originalMotorcycleTransformRotation;

    public Transform cameraTransform;
    public Transform bikeCameraTransform;
    public Vector3 bikeCameraTarget;

    public GameObject gGUI;

    public float walkSpeed;
    public float walkAngle = 3;

    public bool walking = true;
    public bool inPosition = false;

    public float parkedLeanAngle = 20;

    public GameObject hands;
    public Transform handsTransform;
    public Vector3 handsOriginalPosition;
    private SkinnedMeshRenderer handsMeshRenderer;

    private float steeringAngle = -20;
    public Transform steeringTransform;
    public Quaternion steeringOriginalRotation;
    public bool steeringTime = false;

    
    void Start(){
        cameraTransform = transform;
        MotorcycleControlPrefab = GameObject.Find("MotorcycleControlPrefab");
        MotorcycleControlPrefab.GetComponent<MotorycleInputScript>().enabled = false;


        // The bike, bike camera and steering are reached by fixed child indices, so the prefab
        // hierarchy must keep this layout.
        motorcycleTransform = MotorcycleControlPrefab.transform.GetChild(0).transform.GetChild(0).transform;
        originalMotorcycleTransformRotation = motorcycleTransform.rotation;
        bikeCameraTransform = motorcycleTransform.GetChild(1).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.transform;
        bikeCameraTarget = new Vector3(bikeCameraTransform.position.x, 0.53f, bikeCameraTransform.position.z);

        steeringTransform = motorcycleTransform.GetChild(2).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0);
        steeringOriginalRotation = steeringTransform.localRotation;

        


        FindHands();

        if (hands == null) {
            // Tries once more after 0.2 seconds if the tagged hands have not spawned yet.
            StartCoroutine(WaitForHands());
        }
        

        motorcycleTransform.rotation = Quaternion.Euler(motorcycleTransform.eulerAngles.x, motorcycleTransform.eulerAngles.y, parkedLeanAngle);

        steeringTransform.localRotation = Quaternion.Euler(steeringTransform.localRotation.eulerAngles.x, steeringAngle, steeringTransform.localRotation.eulerAngles.z);



        motorcycleTransform.GetChild(1).gameObject.SetActive(false);

        // The container is found before it is deactivated, because GameObject.Find cannot see
        // inactive objects. The reference is kept so StartGame can re-enable it.
        gGUI = GameObject.Find("DisableContainer");

        gGUI.SetActive(false);
	}

    private IEnumerator WaitForHands() {
        yield return new WaitForSeconds(.2f);
        FindHands();
    }

    private void FindHands() {
        hands = GameObject.FindGameObjectWithTag("hands");
        if (hands == null) {
            return;
        }
        handsTransform = hands.transform;
        handsOriginalPosition = handsTransform.localPosition;
        handsMeshRenderer = hands.GetComponent<SkinnedMeshRenderer>();
        handsMeshRenderer.SetBlendShapeWeight(0, 100);
        handsMeshRenderer.SetBlendShapeWeight(1, 100);
    }
	
	void Update () {
        
        if (Input.touchCount > 0) {
            if (inPosition) {
                if (hands == null) {
                    FindHands();
                }
                handsTransform.localPosition = handsOriginalPosition;
            }
            StartGame();
        }
        

        if (walking) {
            cameraTransform.position = Vector3.MoveTowards(cameraTransform.position, motorcycleTransform.parent.position, walkSpeed * Time.deltaTime);
            // The roll sways between -walkAngle/2 and +walkAngle/2; with walkAngle 3 that is -1.5
            // to 1.5 degrees, one full swing every 6 seconds.
            cameraTransform.rotation = Quaternion.Euler(cameraTransform.rotation.eulerAngles.x, cameraTransform.rotation.eulerAngles.y, (-walkAngle / 2) + Mathf.PingPong(Time.time, walkAngle));

            if (Vector3.Distance(cameraTransform.position, motorcycleTransform.parent.position) < 0.4f) {
                walking = false;
            }
        } else if (!inPosition) {
            // Slerp with a per-frame fraction eases toward the target and never reaches it
            // exactly, which is why the angle thresholds below are used.
            motorcycleTransform.rotation = Quaternion.Slerp(motorcycleTransform.rotation, originalMotorcycleTransformRotation, walkSpeed * 4 * Time.deltaTime);

            // The target is recomputed each frame because the bike camera moves as the bike
            // straightens; its height stays fixed at 0.53.
            bikeCameraTarget = new Vector3(bikeCameraTransform.position.x, 0.53f, bikeCameraTransform.position.z);

            cameraTransform.position = Vector3.MoveTowards(cameraTransform.position, bikeCameraTarget, walkSpeed * Time.deltaTime);

            cameraTransform.rotation = Quaternion.Slerp(cameraTransform.rotation, bikeCameraTransform.rotation, walkSpeed * Time.deltaTime * 3);

            // The position must match exactly, which MoveTowards gives once it arrives; the
            // rotations only need to be within 0.3 and 0.2 degrees.
            if (cameraTransform.position == bikeCameraTarget && Quaternion.Angle(cameraTransform.rotation, bikeCameraTransform.rotation) < 0.3f && Quaternion.Angle(motorcycleTransform.rotation, originalMotorcycleTransformRotation) < 0.2f) {
                inPosition = true;
                motorcycleTransform.rotation = originalMotorcycleTransformRotation;
                handsTransform = hands.transform;
                handsOriginalPosition = handsTransform.localPosition;
                // The current hands pose becomes the target. The hands are then shifted 0.25 up
                // and 0.15 forward in their own space, so the next phase can slide them back.
                handsTransform.Translate(0, 0.25f, 0.15f);
            }


        } else {

            handsMeshRenderer.enabled = true;

            handsTransform.localPosition = Vector3.MoveTowards(handsTransform.localPosition, handsOriginalPosition, walkSpeed * Time.deltaTime);

            if (handsTransform.localPosition == handsOriginalPosition) {
                steeringTime = true;
            }
        }


        // Once steeringTime is set it stays true, alongside the hands phase. StartGame follows
        // once the steering is within 0.3 degrees of its original rotation.
        if (steeringTime) {

            steeringTransform.localRotation = Quaternion.Slerp(steeringTransform.localRotation, steeringOriginalRotation, walkSpeed * 4 * Time.deltaTime);

            if (Quaternion.Angle(steeringTransform.localRotation, steeringOriginalRotation) < 0.3f) {
                StartGame();
            }


        }

	}


    private void StartGame() {
        // Snaps every animated part to its final pose, so a touch-skip leaves the bike, steering
        // and hands where the finished sequence would.
        motorcycleTransform.rotation = originalMotorcycleTransformRotation;
        steeringTransform.localRotation = steeringOriginalRotation;




        handsTransform.localPosition = handsOriginalPosition;

        MotorcycleControlPrefab.GetComponent<MotorycleInputScript>().enabled = true;

        motorcycleTransform.GetChild(1).gameObject.SetActive(true);

        GameObject.Find("Game GUI").GetComponent<GameGUIScript>().guiOfficiallyEnabled = true;
        gGUI.SetActive(true);

        // Deactivating this object stops further Update calls, so the sequence ends here.
        gameObject.SetActive(false);
        cameraTransform.GetChild(0).gameObject.SetActive(false);
    }
}
