/*
 * Picks a random texture from textures at Start and puts it on this object's own material
 * instance.
 */
using UnityEngine;

public class randomColorPicker : MonoBehaviour {

    private Renderer rend;

    public Texture[] textures;


	void Start () {
        int textureIndex = UnityEngine.Random.Range(0, textures.Length);
        rend = transform.GetComponent<Renderer>();

        rend.material.mainTexture = textures[textureIndex];
	}
	
	void Update () {
	
	}
}
