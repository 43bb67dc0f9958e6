using UnityEngine;

public class Options : MonoBehaviour {

	public int qlevel;
	/// <summary>
	/// Sized once at creation from the screen height; later resolution changes are not tracked.
	/// </summary>
	int fSize = Screen.height*10/100; // font size at 10%

    // Use this for initialization
	void Start () {
		qlevel = QualitySettings.GetQualityLevel();
	}

	void OnGUI () {
		GUI.skin.label.fontSize = fSize;
		string[] names = QualitySettings.names;

        GUILayout.BeginVertical();
        // The quality check runs inside the loop, so it is applied on the same frame as the click.
        for (int i=0;i<names.Length;i++) {
            if (GUILayout.Button(names[i])) {
            	//save current quality level to qlevel
                qlevel = i;
            }
            //modify current quality level
            if(qlevel != QualitySettings.GetQualityLevel()) {
				// The true argument also applies the expensive changes such as anti-aliasing.
				QualitySettings.SetQualityLevel(qlevel,true);
			}
        }
       	GUILayout.EndVertical();
	}	
}
