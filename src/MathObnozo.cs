using UnityEngine;

public class MathObnozo {
	/// <summary>
	/// The angle in radians of the vector (x, y).
	/// </summary>
	public static float GetAngle(float x, float y) {
		return Mathf.Atan2(y, x);
	}
}
