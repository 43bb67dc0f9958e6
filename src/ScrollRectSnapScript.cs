/*
 * Turns a row of buttons inside panel into a looping carousel that snaps to the button nearest
 * center. Each frame it measures every button's horizontal offset from center and moves buttons
 * that drift too far to the opposite end of the row. It then picks the closest button, or a
 * clicked one until it arrives. Unless a drag is in progress, it eases the panel toward that
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class ScrollRectSnapScript : MonoBehaviour {
 
    public RectTransform panel; //To hold the ScrollPanel
    public Button[] bttn;
    public RectTransform[] buttonTransform;
    public RectTransform center; //Center to compare the distance for each gameObject
 
    //Utility
    public float[] distance; //All buttons distance to the center
    public float[] distReposition;
    private int bttnDistance; //Will hold the distance between the buttons
    private int minButtonNum; //To hold the number of the button, that is smallest in distance
    public float lineDistance;
 
    public bool dragging;
    public bool clicked;
 
    public float distanceToReposition;

    public float initialDistanceToReposition = 660f;
 
    // Use this for initialization
    void Start()
    {
        // The wrap threshold scales with screen width from a 1024-pixel reference, e.g. a
        // 2048-pixel-wide screen gives 1320.
        distanceToReposition = (Screen.width / 1024f) * 660f;
 
        distance = new float[bttn.Length];
        buttonTransform = new RectTransform[bttn.Length];
        for (int i = 0; i < bttn.Length; i++)
        {
            buttonTransform[i] = bttn[i].GetComponent<RectTransform>();
        }

        distReposition = new float[bttn.Length];
 
        // Spacing is taken from the first two buttons and truncated to int, so at least two evenly
        // spaced buttons are assumed.
        bttnDistance = (int)Mathf.Abs(buttonTransform[1].anchoredPosition.x - buttonTransform[0].anchoredPosition.x);
        lineDistance = (bttn.Length * bttnDistance - bttnDistance) / 3;
    }
 
    // Update is called once per frame
    void Update () {
 
        for (int i = 0; i < bttn.Length; i++)
        {
            distReposition[i] = center.position.x - buttonTransform[i].position.x;
            distance[i] = Mathf.Abs(distReposition[i]);
 
            // A positive offset means the button sits left of center; shifting it by the full row
            // length moves it to the right end and keeps the row seamless, e.g. 5 buttons 300
            // apart shift by 1500.
            if (distReposition[i] > distanceToReposition)
            {
                float curX = buttonTransform[i].anchoredPosition.x;
                float curY = buttonTransform[i].anchoredPosition.y;
                Vector2 newAnchoredPos = new Vector2(curX + (bttn.Length * bttnDistance), curY);
                buttonTransform[i].anchoredPosition = newAnchoredPos;
            }
 
            if (distReposition[i] < -distanceToReposition)
            {
                float curX = buttonTransform[i].anchoredPosition.x;
                float curY = buttonTransform[i].anchoredPosition.y;
                Vector2 newAnchoredPos = new Vector2(curX - (bttn.Length * bttnDistance), curY);
                buttonTransform[i].anchoredPosition = newAnchoredPos;
            }
        }
 
        float minDistance = Mathf.Min(distance); // Get the min distance
 
		// When nothing is clicked the nearest button wins; on equal distances the later index is
		// kept because the loop never breaks.
		if (!clicked) {
			for(int a = 0; a < bttn.Length; a++)
			{
				if(minDistance == distance[a])
				{
					minButtonNum = a;
				}
			}
		}
 
		// A clicked target stays selected until it is within 10 units of center, after which
		// nearest-button selection resumes.
		if(distance[minButtonNum] <= 10f)
		{
            clicked = false;
		}

        if (!dragging) {
            // Negating the button's anchored x moves the panel so that button lands on the panel's
            // origin.
            LerpToButton(-buttonTransform[minButtonNum].anchoredPosition.x);
        }
    }

    void LerpToButton(float pos)
    {
        // Lerp with deltaTime times 5 closes a fixed fraction of the remaining gap each frame,
        // about 8% at 60 fps, which gives an ease-out.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, pos, Time.deltaTime * 5f);
        Vector2 newPos = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPos;
    }

    public void OnClick(int clickedButton)
    {
		// Clicks are ignored while dragging so they cannot override the drag's target.
		if (!dragging) {
			minButtonNum = clickedButton;
			clicked = true;
		}
    }

    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }
 
}
