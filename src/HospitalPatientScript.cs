/*
 * Rolls random injuries for the hospital patient from the accident severity, records them on the
 * Leaderboard, and shows them with blend shapes and leg supports. Each hit lowers the odds of the
 * next, and the final injury count becomes the Leaderboard's pop-up delay.
 */
using UnityEngine;

public class HospitalPatientScript : MonoBehaviour {
	
	SkinnedMeshRenderer skinnedMeshRenderer;

	public GameObject Leaderboard;
	Leaderboard leaderboard;

	public bool leftHand;
	public bool rightHand;
	public bool leftLeg;
	public bool rightLeg;

	public GameObject leftLegSupport;
	public GameObject rightLegSupport;

	public float severity;
	public int crashDamageResult;

	void Awake () {
		skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();

		// The Leaderboard object must be assigned in the inspector; it is resolved in Awake so
		// that Start can update it.
		leaderboard = Leaderboard.GetComponent <Leaderboard>();
	}

	// Use this for initialization
	void Start () {
		// For example, accidentSeverity 200 gives 0.5. A left hand hit drops it to 0.45, so the
		// right hand rolls against 0.45, and after a second hit the legs roll against 0.05 + 0.40.
		severity = gameManagerSingleton.Instance.accidentSeverity / 400f;

		if (Random.value < severity) {
			leftHand = true;
			severity -= 0.05f;
			crashDamageResult++;

			leaderboard.brokenHands += 1;
		}
		
		if (Random.value < severity) {
			rightHand = true;
			severity -= 0.05f;
			crashDamageResult++;

			leaderboard.brokenHands += 1;
		}
		
		// Legs get a 0.05 bonus, so a leg can break even at zero severity.
		if (Random.value < 0.05f +severity) {
			leftLeg = true;
			severity -= 0.05f;
			crashDamageResult++;

			leaderboard.brokenLegs += 1;

		}
		
		if (Random.value < 0.05f +severity) {
			rightLeg = true;
			crashDamageResult++;

			leaderboard.brokenLegs += 1;

		}

		//Send data to Leaderboard to start pop ups
		leaderboard.crashPopUpDelay = crashDamageResult;
		
		//body part damage animation
		if (leftHand == true) {
			// Blend shapes 0 to 3 map to left hand, right hand, left leg and right leg, and 100
			// applies each one fully. Hand shapes are only ever set here, never cleared.
			skinnedMeshRenderer.SetBlendShapeWeight (0,100);
		}
		if (rightHand == true) {
			skinnedMeshRenderer.SetBlendShapeWeight (1,100);
		}
		if (leftLeg == true) {
			skinnedMeshRenderer.SetBlendShapeWeight (2,100);
			leftLegSupport.SetActive(true);
		}
		else {
			leftLegSupport.SetActive(false);
		}
		if (rightLeg == true) {
			skinnedMeshRenderer.SetBlendShapeWeight (3,100);
			rightLegSupport.SetActive(true);
		}
		else {
			rightLegSupport.SetActive(false);
		}
	}
}
