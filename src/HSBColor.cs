using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness, each 0 to 1, with alpha.
/// </summary>
public struct HSBColor {

	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b) {
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = 1f;
	}

	public HSBColor(float h, float s, float b, float a) {
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public Color ToColor() {
		float value = Mathf.Clamp01(b);
		float saturation = Mathf.Clamp01(s);
		if (saturation <= 0f) {
			return new Color(value, value, value, a);
		}

		// The hue circle is split into six sectors; hue 1 wraps round to 0 (red).
		float hue = (h - Mathf.Floor(h)) * 6f;
		int sector = Mathf.FloorToInt(hue);
		float f = hue - sector;
		float p = value * (1f - saturation);
		float q = value * (1f - saturation * f);
		float t = value * (1f - saturation * (1f - f));

		switch (sector) {
			case 0: return new Color(value, t, p, a);
			case 1: return new Color(q, value, p, a);
			case 2: return new Color(p, value, t, a);
			case 3: return new Color(p, q, value, a);
			case 4: return new Color(t, p, value, a);
			default: return new Color(value, p, q, a);
		}
	}
}
