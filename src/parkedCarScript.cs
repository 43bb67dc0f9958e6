/*
 * Swaps a parked car between detail levels by its distance from the motorcycle. Awake finds the
 * wheel and shadow siblings under the shared parent and picks a random body material. OnEnable
 * either fixes full detail outside game levels or starts a repeating CheckDistanceFromPlayer poll,
 * which OnDisable cancels. Each poll shows or hides the renderer and switches between LOD 0
 * (body[0], active wheels, shadow) and LOD 1 (body[1], prop wheels).
 */
using UnityEngine;

public class parkedCarScript : MonoBehaviour {
    public Transform motorcycleTransform;
    public Transform carTransform;
    public float carDistanceFromPlayer;
    private Renderer rend;



    public GameObject propWheelsGameObject;
    public GameObject activeWheelsGameObject;

    public GameObject shadow;

    public Mesh[] body;
    private MeshFilter bodyMesh;


    public bool propWheels = true;
    public bool gameLevel = true;
    public bool staticCar = true;
    public int LODLevel = -1;

	// Use this for initialization
	void Awake () {
        carTransform = transform;

        DontDestroyOnLoad(carTransform.parent.gameObject);


        // Assumes the parent has at least four children: index 1 holds the prop wheels, 2 the
        // active wheels and 3 the shadow.
        propWheelsGameObject = carTransform.parent.GetChild(1).transform.gameObject;
        activeWheelsGameObject = carTransform.parent.GetChild(2).transform.gameObject;
        shadow = carTransform.parent.GetChild(3).gameObject;

        rend = carTransform.GetComponent<Renderer>();
        bodyMesh = carTransform.GetComponent<MeshFilter>();

        SetColor();

        propWheelsGameObject.SetActive(false);
	}

    private void SetColor() {
        // Integer Random.Range excludes the maximum, so the index runs from 0 to Length - 1.
        int matNum = UnityEngine.Random.Range(0, gameManagerSingleton.Instance.carMaterials.Length);
        rend.material = gameManagerSingleton.Instance.carMaterials[matNum];
    }
	
    private void OnEnable() {
        if (!gameManagerSingleton.Instance.gameLevel) {
            gameLevel = false;
            propWheels = false;
            rend.enabled = true;
            shadow.SetActive(true);
            LODLevel = 0;
            bodyMesh.mesh = body[0];
            activeWheelsGameObject.SetActive(true);
        } else {

            gameLevel = true;

            FindMotorcycle();
            // Each instance gets an interval between 0.5 and 0.7 seconds, so cars enabled together
            // spread their checks over different frames.
            InvokeRepeating("CheckDistanceFromPlayer", 0, 0.5f + UnityEngine.Random.value * 0.2f);
        }
        
	}

    private void OnDisable() {
        CancelInvoke();
    }

    private void FindMotorcycle() {
        GameObject motorcycleGameObject = GameObject.Find("MotorcycleControlPrefab");

        if (motorcycleGameObject != null) {
            motorcycleTransform = motorcycleGameObject.transform;
        } else {
            // With no motorcycle found, the car tracks itself, and the poll then treats the
            // distance as 0.
            motorcycleTransform = transform;
        }
    }

    private void CheckDistanceFromPlayer() {

        if (motorcycleTransform == null) {
            FindMotorcycle();
        }

        if (gameManagerSingleton.Instance.gameLevel) {
            if (motorcycleTransform != carTransform) {
                carDistanceFromPlayer = carTransform.position.SqrDistanceXZ(motorcycleTransform.position);
            } else {
                carDistanceFromPlayer = 0;
            }

            // Between 30000 and 35000 the current state holds, so a car near the edge does not
            // flicker on and off.
            if (carDistanceFromPlayer > 35000f && rend.enabled) {
                rend.enabled = false;
            } else if (carDistanceFromPlayer < 30000f && !rend.enabled) {
                rend.enabled = true;
            }

            // Above 3600 the car goes to LOD 1 and below 3480 it returns to LOD 0, so a car at
            // 3550 keeps whichever level it had. The LODLevel checks make each switch happen only
            // once.
            if (carDistanceFromPlayer > 3600 && LODLevel != 1) {
                propWheels = true;
                shadow.SetActive(false);
                LODLevel = 1;
                bodyMesh.mesh = body[1];
                activeWheelsGameObject.SetActive(false);
                propWheelsGameObject.SetActive(true);
            } else if (carDistanceFromPlayer < 3480 && LODLevel != 0) {
                propWheels = false;
                shadow.SetActive(true);
                LODLevel = 0;
                bodyMesh.mesh = body[0];
                activeWheelsGameObject.SetActive(true);
                propWheelsGameObject.SetActive(false);

                rend.enabled = true;
                shadow.SetActive(true);

                // Once the car is back at full detail with position y under 0.2, it stops polling
                // until it is disabled and enabled again.
                if (carTransform.position.y < 0.2f) {
                    CancelInvoke();
                }
            }
        }
    }
}
