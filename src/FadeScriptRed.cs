using UnityEngine;

/// <summary>
/// The red fade on the same container as fadeScript, used before the hospital loads.
/// </summary>
public class FadeScriptRed : fadeScript {
}
