/*
 * Sizes its box collider from the car mesh and hides itself when it touches the player, a road
 * spawner or another mirror.
 */
using UnityEngine;

public class mirrorFlipScript : MonoBehaviour {
    public float carWidth;
    public Vector3 carDimensions;

    void Start(){
        carDimensions = transform.parent.GetChild(0).GetChild(0).gameObject.GetComponent<MeshFilter>().mesh.bounds.size;
        BoxCollider mirror = gameObject.GetComponent<BoxCollider>();
        // Width is the mesh width plus 0.5, the collider's depth is the mesh's y extent minus 1.5,
        // and its height is kept.
        mirror.size = new Vector3(carDimensions.x+0.5f, mirror.size.y, carDimensions.y-1.5f);
    }

    void OnTriggerEnter(Collider other){
        if (other.gameObject.tag == "Player" ||  other.gameObject.tag == "RoadSpawner" || other.gameObject.tag == "Mirrors"){
            gameObject.SetActive(false);
        }
    }


}
