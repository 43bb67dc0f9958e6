/*
 * Main menu buttons. Most forward to the manager singleton or toggle the quit canvas. The showroom
 * and avatar buttons first start a fade-out and wait its length before loading. The quick test
 * button is shown only when the manager's freePurchaces flag is set and jumps straight into a
 * fixed endless run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class menuscript : MonoBehaviour {
    // Initializing all buttons etc. + Paths
    public Canvas quitMenu;

    public GameObject quickTest;

    void Start(){
        quitMenu = quitMenu.GetComponent<Canvas>();
        quitMenu.enabled = false;
        
        if (gameManagerSingleton.Instance.freePurchaces){
            quickTest.SetActive(true);
        } else {
            quickTest.SetActive(false);
        }
    }

    void NoUpdate(){ 
        ExitPress();
    }

    public void QuickTestPress(){
        // Manager state is set before loading so the loaded scene can read it: one-way, dry, a 1.0
        // cash multiplier and level ID 15, matching the scene index loaded below.
        gameManagerSingleton.Instance.gameLevel = true;
        gameManagerSingleton.Instance.gameMode = "Endless";
        gameManagerSingleton.Instance.twoWay = false;
        gameManagerSingleton.Instance.isRaining = false;
        gameManagerSingleton.Instance.trackCashMultiplier = 1.0f;
        gameManagerSingleton.Instance.trackName = "Country Plains";
        gameManagerSingleton.Instance.trackLevelID = 15;
        Application.LoadLevel(15);
    }
    public void ExitPress(){
        // What happens when the quit button is pressed
        quitMenu.enabled = true;
    }
    public void NoPress(){
        // This is if you pressed exit and then pressed no!
        quitMenu.enabled = false;
    }
    public void Options(){
        gameManagerSingleton.Instance.OptionsScreenEnable();
    }

    public void Credits(){
        gameManagerSingleton.Instance.CreditsScreenEnable();
    }

    public void DayRun(){
        StartCoroutine(WaitAndLoad("ShowRoom"));    
    }
    public void CustomizeAvatar(){
        StartCoroutine(WaitAndLoad("AvatarConfiguration"));
    }
    public void ExitGame(){
        Application.Quit();
    }

    IEnumerator WaitAndLoad(string level)
    {
        // BeginFade(1) returns 1/fadeSpeed, so with fadeSpeed 1 the load waits one second; a
        // GameObject named FPSandFadeContainer carrying fadeScript must exist.
        float fadeTime = GameObject.Find("FPSandFadeContainer").GetComponent<fadeScript>().BeginFade(1);
            yield return new WaitForSeconds(fadeTime);
            Application.LoadLevel(level);
    }
}
