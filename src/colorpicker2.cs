/*
 * Lets the player repaint one of four motorcycle parts and keep colors in preset slots. One of the
 * four selector methods points target at a part's transform and highlights that part's button.
 * OnGUI then samples the picker texture under the pointer and writes the pixel into that part's
 * shared material. The preset methods copy colors between target's material and the manager
 * singleton's presetMotorcycleColor array, and saving also persists through the manager and
 * repaints both swatch rows. Copying another part's color and saving a preset both ask on the
 * manager's confirm screen first: the Call methods only ask, and the Set or Save methods do the
 * work.
 */
using UnityEngine;
using UnityEngine.UI;

public class colorpicker2 : MonoBehaviour {

    public Transform target;
    public Transform mainTarget;
    public string selectedColorString = "main color";
    public Text mainButton;
    public Text secButton;
    public Text detButton;
    public Text frmButton;
    public Color selectedColor;
    public Color deselectedColor;

    public Transform secTarget;
    public Transform detTarget;
    public Transform frmTarget;

    /// <summary>
    /// Square panel placed and sized from screen height only: on a 1000-pixel-high screen it sits
    /// at (30, 120) and is 600 by 600.
    /// </summary>
    private Rect colorPanelRect = new Rect(Screen.height*0.03f, Screen.height*0.12f, Screen.height*0.6f, Screen.height*0.6f);

    private Vector2 presetPanelPos;

    public RectTransform presetPanel;
    public Text presetButtonText;
    public bool presetPanelOpen = true;
    public Text presetLoadText;
    public Text presetSaveText;

    public GameObject loadPanel;
    public GameObject savePanel;

    public GameObject loadPanelButton;
    public GameObject savePanelButton;

    public Color presetSelectedColor;
    public Color presetUnselectedColor;

    private bool presetLoadPanelSelected;

    /// <summary>
    /// Swatches for the load and save panels; entry i of each shows preset color i.
    /// </summary>
    public Image[] loadPreset;
    public Image[] savePreset;

    //this int lets us keep track of which preset we're saving/loading from
    //this is given a value when you press a preset save or load button
    public int selectedPresetToUse;

    public Texture2D colorPicker;

    public Image properImage;
    
    public GameObject mainCube;
    public GameObject secCube;
    public GameObject detCube;
    public GameObject frmCube;

    /// <summary>
    /// MainColorSelector runs before the tagged cubes are looked up, then the swatches are filled,
    /// the preset panel is toggled once and the load tab is chosen.
    /// </summary>
    void Start(){
        MainColorSelector();
        // These four cubes, found by tag, supply the source colors for the SetTarget copy methods
        // below.
        mainCube = GameObject.FindWithTag("mainColor");
        secCube = GameObject.FindWithTag("secColor");
        detCube = GameObject.FindWithTag("detColor");
        frmCube = GameObject.FindWithTag("frmColor");
        RefreshPresetColors();
        PresetPanelToggle();
        PresetLoadSelect();
    }

    void RefreshPresetColors(){
        // The loop bound comes from the manager array, so loadPreset and savePreset must each hold
        // at least that many images.
        for (int i = 0; i < gameManagerSingleton.Instance.presetMotorcycleColor.Length; i++){
            loadPreset[i].color = gameManagerSingleton.Instance.presetMotorcycleColor[i];
            savePreset[i].color = loadPreset[i].color;
        }
    }

    public void CallLoadPresetColor(int presetSlot){
        selectedPresetToUse = presetSlot;
        LoadSelectedPresetColor();

    }
    public void LoadSelectedPresetColor(){
        // Writes to sharedMaterial, so every renderer using that material changes, not only this
        // target.
        target.renderer.sharedMaterial.color = gameManagerSingleton.Instance.presetMotorcycleColor[selectedPresetToUse];
    }

    public void CallSavePresetColor(int presetSlot){
        selectedPresetToUse = presetSlot;
        // Slots are zero-based in code but shown one-based, so slot 0 is presented as slot 1.
        int presetNumber = presetSlot + 1;
        // This only asks; selectedPresetToUse, set above, must stay unchanged until
        // SaveSelectedPresetColor runs after confirmation.
        gameManagerSingleton.Instance.DualConfirmScreenEnable("Do you want to save the motorcycle's "+selectedColorString+" in slot "+presetNumber+"?", "ConfirmSavePresetColor");

    }

    public void SaveSelectedPresetColor(){
        gameManagerSingleton.Instance.presetMotorcycleColor[selectedPresetToUse] = target.renderer.sharedMaterial.color;
        // Persists first, then refreshes so both swatch rows show the newly saved color.
        gameManagerSingleton.Instance.SavePresetMotoColors();
        RefreshPresetColors();
    }

    // Get the texture color from the color picker where the user clicks.
    void OnGUI() {
        // Picking is off while the manager's currency, free currency or confirm screen is shown,
        // so clicks on those screens don't repaint the bike.
        if (!gameManagerSingleton.Instance.currencyScreen.enabled && !gameManagerSingleton.Instance.freeCurrencyScreen.enabled && !gameManagerSingleton.Instance.confirmScreen.enabled){
            GUI.DrawTexture(colorPanelRect, colorPicker);
            // GUI drawn after this in the call uses 10% alpha, which leaves the button below
            // nearly invisible over the texture.
            GUI.color = new Color(1f, 1f, 1f, 0.1f);
        
            // RepeatButton returns true on every frame it is held, so dragging across the panel
            // keeps repainting.
            if (GUI.RepeatButton (colorPanelRect, string.Empty)) {
                Vector2 pos = Event.current.mousePosition;
                float x = pos.x - colorPanelRect.x;
                float y = pos.y - colorPanelRect.y;
                int px = (int) (x * (colorPicker.width / colorPanelRect.width));
                // GUI y grows downward and texture y grows upward, hence the flip. Example: a
                // 600-pixel panel at (30, 120), a 256-wide texture and the pointer at (330, 420)
                // give x = y = 300, so px = py = (int)(300 * 256 / 600) = 128.
                int py = (int) ((colorPanelRect.height - y)*(colorPicker.height / colorPanelRect.height));

                Color c = colorPicker.GetPixel(px, py);
                target.renderer.sharedMaterial.color = c;
            }
        }
    }
    
    public void MainColorSelector(){
        // The guard skips all work when target is already the main part, so button colors change
        // only on an actual switch.
        if (target != mainTarget){
            target = mainTarget;
            selectedColorString = "main color";
            mainButton.color = selectedColor;
            secButton.color = deselectedColor;
            detButton.color = deselectedColor;
            frmButton.color = deselectedColor;
        }
    }

    public void SecondaryColorSelector(){
        if (target != secTarget){
            target = secTarget;
            selectedColorString = "secondary color";
            mainButton.color = deselectedColor;
            secButton.color = selectedColor;
            detButton.color = deselectedColor;
            frmButton.color = deselectedColor;
        }
    }

    public void DetailColorSelector(){
        if (target != detTarget){
            target = detTarget;
            selectedColorString = "detail color";
            mainButton.color = deselectedColor;
            secButton.color = deselectedColor;
            detButton.color = selectedColor;
            frmButton.color = deselectedColor;
        }
    }

    public void FrameColorSelector(){
        if (target != frmTarget){
            target = frmTarget;
            selectedColorString = "frame color";
            mainButton.color = deselectedColor;
            secButton.color = deselectedColor;
            detButton.color = deselectedColor;
            frmButton.color = selectedColor;
        }
    }

    public void CallTargetMainCol(){
        if (target != mainTarget){
            // Asks only when another part is selected; copying the main color onto the main part
            // is skipped.
            gameManagerSingleton.Instance.DualConfirmScreenEnable("Do you want to set the motorcycle's "+selectedColorString+" to be the same as its main color?", "ConfirmPaintAsMain");
        }
    }

    public void SetTargetMainCol(){
        // Copies the current color of the main cube found by tag in Start into target's shared
        // material.
        target.renderer.sharedMaterial.color = mainCube.renderer.sharedMaterial.color;
    }

    public void CallTargetSecCol(){
        if (target != secTarget){
            gameManagerSingleton.Instance.DualConfirmScreenEnable("Do you want to set the motorcycle's "+selectedColorString+" to be the same as its secondary color?", "ConfirmPaintAsSecondary");
        }
    }

    public void SetTargetSecCol(){
        target.renderer.sharedMaterial.color = secCube.renderer.sharedMaterial.color;
    }

    public void CallTargetDetCol(){
        if (target != detTarget){
           gameManagerSingleton.Instance.DualConfirmScreenEnable("Do you want to set the motorcycle's "+selectedColorString+" to be the same as its detail color?", "ConfirmPaintAsDetail");
        }
    }

    public void SetTargetDetCol(){
         target.renderer.sharedMaterial.color = detCube.renderer.sharedMaterial.color;
    }
    
    public void CallTargetFrmCol(){
        if (target != frmTarget){
        gameManagerSingleton.Instance.DualConfirmScreenEnable("Do you want to set the motorcycle's "+selectedColorString+" to be the same as its frame color?", "ConfirmPaintAsFrame");
        }
    }

    public void SetTargetFrmCol(){
         target.renderer.sharedMaterial.color = frmCube.renderer.sharedMaterial.color;
    }

    //opens or closes the preset panel.
    public void PresetPanelToggle(){
        // Position decides the state. Left of -470 the panel moves to -430, hides the load and
        // save tab buttons and counts as closed; otherwise it moves to -500, shows them and counts
        // as open. Only x changes; y is kept.
        if (presetPanel.anchoredPosition.x < -470){
            presetPanelPos = new Vector2(-430, presetPanel.anchoredPosition.y);
            loadPanelButton.SetActive(false);
            savePanelButton.SetActive(false);
            presetButtonText.color = presetUnselectedColor;
            presetPanelOpen = false;
        }
        else {
            presetPanelPos = new Vector2(-500, presetPanel.anchoredPosition.y);
            loadPanelButton.SetActive(true);
            savePanelButton.SetActive(true);
            presetButtonText.color = presetSelectedColor;
            presetPanelOpen = true;
        }
        presetPanel.anchoredPosition = presetPanelPos;

    }

    public void PresetPanelClose(){
        // Toggles only when open, so calling this on a closed panel does nothing.
        if (presetPanelOpen){
            PresetPanelToggle();
        }
    }

    public void PresetLoadSelect(){
        // The load and save tabs exclude each other: only one label is highlighted and only its
        // panel is active.
        presetLoadText.color = presetSelectedColor;
        presetSaveText.color = presetUnselectedColor;
        loadPanel.SetActive(true);
        savePanel.SetActive(false);
        presetLoadPanelSelected = true;
    }
    public void PresetSaveSelect(){
        presetLoadText.color = presetUnselectedColor;
        presetSaveText.color = presetSelectedColor;
        loadPanel.SetActive(false);
        savePanel.SetActive(true);
        presetLoadPanelSelected = false;
    }

}
