/*
 * Sets up a walking NPC with a random hair colour, animation clip, direction and speed. It hides
 * the NPC and pauses its animator while it is far from the motorcycle. OnEnable starts a 0.4
 * second distance poll and OnDisable stops it. Killed hands the body over to physics by stopping
 * the animator and making every collected Rigidbody non-kinematic.
 */
using UnityEngine;

public class stupidUmanLOD : MonoBehaviour {
    private Transform motorcycleTransform;
    public float distanceFromPlayer;
    private Animator anim;

    public Color hairColor;

    private Transform tr;

    public bool visible = true;
    public bool randomSpawnNPC = true;

    public Component[] boneRig;
    public bool kill = false;

    private SkinnedMeshRenderer skinnedMeshRenderer;

    private void Awake() {
        // get a random color for the NPC's hair
        hairColor = gameManagerSingleton.Instance.hairColor[UnityEngine.Random.Range(0, gameManagerSingleton.Instance.hairColor.Length)];

        anim = GetComponent<Animator>();

        tr = transform;

        if (randomSpawnNPC) {
            // When randomSpawnNPC is set, the whole parent object survives scene loads.
            DontDestroyOnLoad(tr.parent.gameObject);
        }


        // set random animation clip
        anim.SetInteger("animationClip", UnityEngine.Random.Range(0, 5));

        // set random direction (down or up)
        if (UnityEngine.Random.Range(0, 2) == 0) {
            anim.SetBool("directionDown", false);
        } else {
            anim.SetBool("directionDown", true);
        }

        // randomise animation speed
        anim.speed = .6f + (.4f * UnityEngine.Random.value);

        //loop through child objects
        for (int i = 0; i < tr.childCount; i++) {
            // Only direct children are checked, and the field ends up holding the last child's
            // renderer or null.
            skinnedMeshRenderer = tr.GetChild(i).GetComponent<SkinnedMeshRenderer>();

            // if the renderer is not null
            if (skinnedMeshRenderer != null) {
                // loop through child object's materials
                foreach (Material mat in skinnedMeshRenderer.materials) {
                    // if the materil name equals "hair"
                    if (mat.name == "hair (Instance)") { // has to be (Instance) for some reason, possibly as it is applied within runtime
                        // set colour
                        mat.color = hairColor;
                    }
                }
            }




        }

        // GetComponentsInChildren also includes this object and skips inactive children.
        boneRig = gameObject.GetComponentsInChildren<Rigidbody>();
    }

    private void OnEnable() {
        FindMotorcycle();
        InvokeRepeating("CheckDistanceFromPlayer", 0, 0.4f);
    }

    private void OnDisable() {
        CancelInvoke();
    }

    private void FindMotorcycle() {
        GameObject motorcycleGameObject = GameObject.Find("MotorcycleControlPrefab");

        if (motorcycleGameObject != null) {
            motorcycleTransform = motorcycleGameObject.transform;
        } else {
            // Without a motorcycle, the NPC measures the distance to its own position.
            motorcycleTransform = transform;
        }
    }

    private void CheckDistanceFromPlayer() {
        if (motorcycleTransform == null) {
            FindMotorcycle();
        }

        distanceFromPlayer = tr.position.SqrDistanceXZ(motorcycleTransform.position);

        // A single 6400 threshold is used with no gap. The anim.enabled check doubles as the
        // visibility state, so renderers are toggled only when the threshold is crossed.
        if (distanceFromPlayer > 6400) {
            if (anim.enabled) {
                anim.enabled = false;
                visible = false;

                SkinnedMeshRenderer[] skinnedMeshRenderers = tr.GetComponentsInChildren<SkinnedMeshRenderer>();

                foreach (SkinnedMeshRenderer meshRenderer in skinnedMeshRenderers) {
                    meshRenderer.enabled = false;
                }
            }



        } else {
            // Once the NPC is killed, neither branch acts: the animator stays off and the
            // renderers keep whatever state they had.
            if (!anim.enabled && !kill) {
                anim.enabled = true;
                visible = true;

                SkinnedMeshRenderer[] renderers = tr.GetComponentsInChildren<SkinnedMeshRenderer>();

                foreach (SkinnedMeshRenderer renderer in renderers) {
                    renderer.enabled = true;
                }
            }
        }
    }

    public void Killed() {
        kill = true;
        anim.enabled = false;

        foreach (Rigidbody bone in boneRig) {
            // Non-kinematic bones are driven by physics, so the body falls as a ragdoll.
            bone.isKinematic = false;
        }
    }
}
