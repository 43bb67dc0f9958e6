using UnityEngine;

public class fadeScript : MonoBehaviour {

    public Texture2D fadeOutTexture;
    public float fadeSpeed = 1f;

    public Font loadingFont;

    public int displayText;

    private int drawDepth = -1000;

    private float alphav = 1f;
    /// <summary>
    /// Fade starts fully opaque and fading out (-1), so every scene opens by fading in from the
    /// cover texture.
    /// </summary>
    private int fadeDir = -1;

    public bool activated = true;

    void Start(){
        ChangeText();
    }

    void ChangeText(){
        displayText = Random.Range(0, gameManagerSingleton.Instance.loadingText.Length);
    }

    void OnGUI() {
        if (activated){
            // alphav changes by fadeSpeed per second; with the default of 1, a full fade takes
            // about one second. OnGUI runs several times per frame; only the repaint takes the step.
            if (Event.current.type == EventType.Repaint)
                alphav += fadeDir * fadeSpeed * Time.deltaTime;
            alphav = Mathf.Clamp01(alphav);
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alphav);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
            // Tips are shown only while the screen is fully covered.
            if (alphav == 1){
                GUIStyle style = new GUIStyle();
                style.alignment = TextAnchor.MiddleCenter;
                style.fontSize = Mathf.FloorToInt(Screen.height / 19);
                style.normal.textColor = Color.white;
                style.font = loadingFont;
                style.wordWrap = true;


                GUI.Label(new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2), gameManagerSingleton.Instance.loadingText[displayText], style);

            } else if (alphav > 0.5f && alphav < 0.55f ){
                ChangeText();
            }
            if (alphav == 0 && fadeDir == -1){ 
                activated = false;
            }
        }
    }

    public float BeginFade(int direction){
            activated = true;
            fadeDir = direction;
            // Callers wait this long before loading: alpha spans 1 at fadeSpeed per second.
            return (1/fadeSpeed); //return the fade time							
    }

    void OnLevelWasLoaded(){
        BeginFade(-1);
    }

}
