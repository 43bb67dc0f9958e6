/*
 * Copies licencePlate from the motoStatsScript in its parents into the registration Text. Scene
 * index 1 sets it in Start, other scenes first show a single space, and every scene copies it
 * again once the first frame ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class numberPlateScript : MonoBehaviour
{
    public Text registration;
    private motoStatsScript MotoStatsScript;

    void Awake()
    {

    }

    void Start()
    {
        if (Application.loadedLevel == 1)
        {
            GetPlate();
        }
        else
        {
            registration.text = " ";
        }

        StartCoroutine(EndFrameUpdate());
    }

    void GetPlate()
    {
        MotoStatsScript = GetComponentInParent<motoStatsScript>();
        registration.text = MotoStatsScript.licencePlate;
    }

    IEnumerator EndFrameUpdate()
    {
        yield return new WaitForEndOfFrame();
        GetPlate();
    }
}
