using UnityEngine;

public class LookAtScript : MonoBehaviour {
	
	public Transform target;
	Transform myTransform;
	
	// Use this for initialization
	void Awake () {
		myTransform = transform;
		//Somehow had a bug on awake that causes this to be highly inaccurate in Initialising
		LookDammit();
	}
	
	// Update is called once per frame
	void Update () {
		LookDammit();
	}
	
	void LookDammit (){
		//to ensure we have stability, set origin point, and then Lookat for rotation on its origin axis
		//coordinates to look lock to other objects rotation as well, so this is the fix
		Vector3 targetPosition = new Vector3( target.position.x, myTransform.position.y, target.position.z );
		myTransform.LookAt( targetPosition );
	}
}
