/*
 * Drives two blend shapes on the skinned mesh each frame and activates primer once the first one
 * has finished.
 */
using UnityEngine;

public class piguinScript : MonoBehaviour {
    private SkinnedMeshRenderer skinnedMeshRenderer;

    private float blendOne = 0, blendTwo = 0;
    private float flapSpeed = 0;
    private float blendSpeed = 1;

    public GameObject primer;

	// Use this for initialization
	void Awake() {
        skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
	}

    void Start() {
        
    }
	
    void Update() {
       



        // The weight steps once per frame, so at blendSpeed 1 the ramp takes 100 frames.
        if (blendOne < 100)
        {
            skinnedMeshRenderer.SetBlendShapeWeight(0, blendOne);
            blendOne += blendSpeed;
        } else {
            primer.SetActive(true);
        }

        // The direction turns below 2 and above 98, so the weight climbs 0, 3, ... 99 and then
        // falls back to 0.
        if (blendTwo < 2)
        {
            flapSpeed = 3;
        } else if (blendTwo > 98)
        {
            flapSpeed = -3;
        }

        skinnedMeshRenderer.SetBlendShapeWeight(1, blendTwo);
        blendTwo += flapSpeed;
        


    }
}
