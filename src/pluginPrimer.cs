/*
 * Starts the Heyzap ads SDK, prefetches an incentivized ad, then loads the MainMenu scene.
 */
using UnityEngine;
using Heyzap;
using System.Collections;

public class pluginPrimer : MonoBehaviour {
    
    public GameObject title;
    public GameObject GameManager;

    private void Start() {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        HZIncentivizedAd.Fetch();

        StartCoroutine(Wait());
    }

    private IEnumerator Wait() {
        // Without a title the scene loads at once; with a title, it is shown for 0.1 seconds
        // first.
        if (title != null) {
            title.SetActive(true);
            yield return new WaitForSeconds(.1f);
        }
        
        Application.LoadLevel("MainMenu");
    }
}
