/*
 * The scheme that WorldTintController applies to its materials when it starts.
 */
using UnityEngine;

public class TintScheme_Default : TintSchemeVO {

	public TintScheme_Default()
	{
		TerrainColor = new Color32 (097, 214, 041, 255);
		CloudColor = new Color32 (255, 255, 255, 255);
		SkyboxColor = new Color32 (077, 144, 191, 255);
	}
}
