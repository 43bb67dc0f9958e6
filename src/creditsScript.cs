/*
 * Runs the credits: three cards appear in turn on a timer, then the panel scrolls up until it
 * nears finalPos and the manager closes the credits screen. StartPresentation resets the cards and
 * panel and restarts the sequence; StopPresentation halts both the timer and the scroll.
 */
using UnityEngine;
using System.Collections;

public class creditsScript : MonoBehaviour {
    public GameObject firstCard;
    public GameObject secondCard;
    public GameObject rollingCard;
    public bool rolling;

    public RectTransform panel;

    public float rollingSpeed;
    public float finalPos;

    public float cardDelay = 2f;

    private Vector2 initialPos;

    void Start(){
        initialPos = panel.anchoredPosition;
    }

    public void StartPresentation(){
        firstCard.SetActive(true);
        secondCard.SetActive(false);
        rollingCard.SetActive(false);
        rolling = false;
        panel.anchoredPosition = initialPos;
        // Stopping first keeps a restart from running two card sequences at once.
        StopAllCoroutines();
        StartCoroutine(RunCards());
    }

    public void StopPresentation(){
        StopAllCoroutines();
        rolling = false;
    }

    /// <summary>
    /// With cardDelay 2, the second card appears at 2 s, the rolling card at 4 s, and scrolling
    /// starts at 6 s.
    /// </summary>
    IEnumerator RunCards(){
        yield return new WaitForSeconds(cardDelay);
        firstCard.SetActive(false);
        secondCard.SetActive(true);
        yield return new WaitForSeconds(cardDelay);
        secondCard.SetActive(false);
        rollingCard.SetActive(true);
        yield return new WaitForSeconds(cardDelay);
        rolling = true;
    }

    void Update(){
        if (rolling){
        RollCredits();
        }
    }
    
    private void RollCredits(){
        // Moves rollingSpeed units per frame at the game's forced 30 frames a second, scaled by the
        // frame time.
        float newY = panel.anchoredPosition.y+rollingSpeed*30f*Time.deltaTime;
        Vector2 newPos = new Vector2(panel.anchoredPosition.x, newY);
        panel.anchoredPosition = newPos;
        // Ends once within 5 units of finalPos or past it, so a step that overshoots still stops
        // the roll.
        if (panel.anchoredPosition.y > finalPos-5f){
            rolling = false;
            gameManagerSingleton.Instance.CreditsScreenDisable();
        }
    }

}
