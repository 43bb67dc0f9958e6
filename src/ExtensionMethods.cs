using UnityEngine;

public static class ExtensionMethods {

	/// <summary>
	/// Squared distance between two points in the XZ plane; height is ignored.
	/// </summary>
	public static float SqrDistanceXZ(this Vector3 a, Vector3 b) {
		float dx = a.x - b.x;
		float dz = a.z - b.z;
		return dx * dx + dz * dz;
	}
}
