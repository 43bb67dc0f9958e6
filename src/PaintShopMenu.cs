/*
 * Paint-shop controller for two colour slots. On Start it finds the cubes tagged mainColor and
 * secColor and remembers their shared-material colours as the committed pair. Confirm takes the
 * live cube colours and Cancel puts the remembered ones back. Both then write six float keys under
 * the name prefix and fade to the Garage scene.
 */
using UnityEngine;
using System.Collections;

public class PaintShopMenu : MonoBehaviour
{
	private string selectedMotorcycleKey = "SelectedMotorcycle";
	
	public int selectedMotorcycle;
	public string SelectedmotorcycleName;
	
	public Color mainCol;
	public Color secCol;
	public GameObject mainCube;
	public GameObject secCube;
	
	void Start ()
	{
		selectedMotorcycle = GamePlayerPrefs.GetInt(selectedMotorcycleKey, 0);
		mainCube = GameObject.FindWithTag("mainColor");
		mainCol = mainCube.renderer.sharedMaterial.color;
		secCube = GameObject.FindWithTag("secColor");
		secCol = secCube.renderer.sharedMaterial.color;
		// The key prefix is fixed here, so every save writes under this literal name.
		SelectedmotorcycleName = "TestMotoName";
	}
	
	public void Confirm()
	{
		mainCol = mainCube.renderer.sharedMaterial.color;
		secCol = secCube.renderer.sharedMaterial.color;
		SaveColors();
		// The scene loads 0.5 seconds after the fade duration returned by BeginFade.
		StartCoroutine(WaitAndLoad("Garage"));
	}
	
	public void Cancel()
	{
		// Puts the colours read in Start, or last confirmed, back on the shared materials before
		// saving them.
		mainCube.renderer.sharedMaterial.color = mainCol;
		secCube.renderer.sharedMaterial.color = secCol;
		SaveColors();
		StartCoroutine(WaitAndLoad("Garage"));
	}
	
	IEnumerator WaitAndLoad(string level)
    {
		float fadeTime = GameObject.Find("FPSandFadeContainer").GetComponent<fadeScript>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime+.5f);
        Application.LoadLevel(level);
	}

	public void SaveColors()
	{
		GamePlayerPrefs.SetFloat(SelectedmotorcycleName + "MainColorR", mainCol.r);
		GamePlayerPrefs.SetFloat(SelectedmotorcycleName + "MainColorG", mainCol.g);
		GamePlayerPrefs.SetFloat(SelectedmotorcycleName + "MainColorB", mainCol.b);
		GamePlayerPrefs.SetFloat(SelectedmotorcycleName + "SecColorR", secCol.r);
		GamePlayerPrefs.SetFloat(SelectedmotorcycleName + "SecColorG", secCol.g);
		GamePlayerPrefs.SetFloat(SelectedmotorcycleName + "SecColorB", secCol.b);
	}
}
