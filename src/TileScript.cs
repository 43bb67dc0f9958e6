/*
 * Recycles road tiles: when a collider tagged "Player" leaves a tile's trigger, PathManager spawns
 * the next tile and this tile starts falling.
 */
using UnityEngine;
using System.Collections;

public class TileScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            PathManager.Instance.SpawnTile();
            StartCoroutine(FallDown());
        }
    }
    IEnumerator FallDown()
    {
        yield return new WaitForSeconds(1);
        // After one second the Rigidbody becomes non-kinematic so physics drops the tile. Two
        // seconds later, clones of the left and right prefabs go back on their PathManager stack,
        // made kinematic again and deactivated for reuse.
        GetComponent<Rigidbody>().isKinematic = false;
        yield return new WaitForSeconds(2);

        // Only these two clone names are pooled; a tile with any other name keeps falling and
        // stays active.
        switch(gameObject.name)
        {
            case "LeftTile(Clone)":
                PathManager.Instance.LeftTiles.Push(gameObject);
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                gameObject.SetActive(false);
                break;
            case "RightTile(Clone)":
                PathManager.Instance.RightTiles.Push(gameObject);
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                gameObject.SetActive(false);
                break;
        }
    }
}
