using UnityEngine;

/// <summary>
/// The slime trail's colour for each skin, one entry per skin in Resources/Skins (blob1, blob2).
/// </summary>
public class ColorMapping {
	static Color[] colors = {
		new Color (0.45f, 0.85f, 0.2f),
		new Color (0.3f, 0.55f, 0.95f)
	};

	public static Color GetColor(int skin){
		return colors [skin];
	}
}
