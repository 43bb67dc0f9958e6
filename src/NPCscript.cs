using UnityEngine;

public class NPCscript : MonoBehaviour
{
	public float size = 0f;
	
	void Awake ()
	{
		// Scale from 0.9 to 1.1.
		size = 0.9f + 0.2f * Random.value;
		Debug.Log(size);
		// Both children get the same factor.
		gameObject.transform.GetChild(0).transform.localScale = new Vector3 (size, size, size); // ensures same head size
		gameObject.transform.GetChild(1).transform.localScale = new Vector3 (size, size, size); // ensures same head size
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

}
