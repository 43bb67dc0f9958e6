/*
 * Randomises an NPC's look: each blend shape on its skinned mesh gets a random weight, and its
 * shirt, skin and pants materials get colours picked from the game manager's palettes.
 */
using UnityEngine;

public class NpcRandomizerScript : MonoBehaviour {

	private int blendShapeCount;
	private SkinnedMeshRenderer skinnedMeshRenderer;
	private Mesh skinnedMesh;
	

	//Awake before Enable before Start
	void Awake () {

		skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer> ();
		skinnedMesh = GetComponent<SkinnedMeshRenderer> ().sharedMesh;
		blendShapeCount = skinnedMesh.blendShapeCount;

	}

    void Start () {

		for(int i = 0; i < blendShapeCount; i++)
		{
			// The integer Random.Range excludes 101, so each weight is 0–100 inclusive.
			skinnedMeshRenderer.SetBlendShapeWeight(i , Random.Range(0, 101));
		}

		SetColorOld();

    }

	void SetColorOld () {

		// Skin and pants indexes are picked once before the loop, while a shirt colour is picked
		// separately for each matching material.
		int skinColorRandom = Random.Range(0, gameManagerSingleton.Instance.skinColor.Length);
		int pantsColorRandom = Random.Range(0, gameManagerSingleton.Instance.pantsColor.Length);

		// Accessing materials gives per-renderer instances whose names end in " (Instance)", which
		// is why the names are matched with that suffix.
		foreach (Material material in skinnedMeshRenderer.materials)
		{
			if (material.name == "mplouza (Instance)")	
			{	
				material.color = gameManagerSingleton.Instance.shirtColor[Random.Range(0,gameManagerSingleton.Instance.shirtColor.Length)]; // Set shirt colors
			}	
			else if (material.name == "flesh (Instance)")	
			{	
				material.color = gameManagerSingleton.Instance.skinColor[skinColorRandom]; // Set skin color
			}
			else if (material.name == "Panteloni (Instance)")	
			{	
				material.color = gameManagerSingleton.Instance.pantsColor[pantsColorRandom]; // Set pants color
			}
		}	
	}
}
