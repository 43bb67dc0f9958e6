/*
 * Switches between the main customizer selector and its cockpit, bodywork and mechanicals
 * sub-selectors. Returning to main hides every sub-selector and tells upgraderScript to clear its
 * selection, while each sub-select only hides the main selector and shows its own.
 */
using UnityEngine;

public class customizerMenuSelectScript : MonoBehaviour {
    public GameObject mainCustomizerSelector;
    public upgraderScript UpgraderScript;

    public GameObject cockpitSelector;
    public GameObject bodyworkSelector;
    public GameObject mechanicalsCustomizerSelector;
    /// <summary>
    /// True after MainCustomizerSelect and false after any sub-select.
    /// </summary>
    public bool mainMenu = true;

    void Start(){
        MainCustomizerSelect();
        UpgraderScript = transform.GetComponent<upgraderScript>();
    }

    public void MainCustomizerSelect(){
        mainCustomizerSelector.SetActive(true);
        cockpitSelector.SetActive(false);
        bodyworkSelector.SetActive(false);
        mechanicalsCustomizerSelector.SetActive(false);
        mainMenu = true;
        UpgraderScript.CustomizeSelectNone();

    }

    public void CockpitCustomizerSelect(){
        mainCustomizerSelector.SetActive(false);
        cockpitSelector.SetActive(true);

        mainMenu = false;
    }

    public void BodyworkCustomizerSelect(){
        mainCustomizerSelector.SetActive(false);
        bodyworkSelector.SetActive(true);

        mainMenu = false;
    }

    public void MechanicalsCustomizerSelect(){
        mainCustomizerSelector.SetActive(false);
        mechanicalsCustomizerSelector.SetActive(true);

        mainMenu = false;
    }
}
