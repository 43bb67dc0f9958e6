/*
 * Stretches a shadow along its local z axis to match a bike's wheelbase, always relative to the
 * scale captured in Awake so repeated calls don't compound; 1.46 keeps the original length, e.g.
 * 1.60 gives about 1.096 times.
 */
using UnityEngine;

public class ShadowSizeScript : MonoBehaviour {
    private Transform shadowTransform;

    public Vector3 originalShadowSize;
    public Vector3 newShadowSize;

	// Use this for initialization
	void Awake () {
        shadowTransform = transform;

        originalShadowSize = shadowTransform.localScale;
	}

	public void ChangeShadowSize (float bikeWheelbase) {
        if (gameObject.activeSelf)
        {
            newShadowSize = new Vector3(originalShadowSize.x, originalShadowSize.y, originalShadowSize.z * (bikeWheelbase / 1.46f));

            shadowTransform.localScale = newShadowSize;
        }
    }
}
