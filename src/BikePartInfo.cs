using UnityEngine;

/// <summary>
/// Sits on each customizable bike part; motoStatsScript.CustomizerCheck reads its text and price.
/// </summary>
public class BikePartInfo : MonoBehaviour {

	public string partDescription;
	public int partPrice;
}
