using UnityEngine;

/// <summary>
/// Sits on child 0 of the "Sun" light in rainy levels. MotorycleInputScript switches thunder off in
/// tunnels and, on leaving one, eases the sun back to initialIntensity.
/// </summary>
public class WeatherScript : MonoBehaviour {

	public bool thunderActive;
	public float initialIntensity;
}
