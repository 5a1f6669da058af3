/*
 * Sets the same three opaque colors as TintScheme_1.
 */
using UnityEngine;

public class TintScheme_2 : TintSchemeVO {

	public TintScheme_2()
	{
		TerrainColor = new Color32 (204, 193, 105, 255);
		CloudColor = new Color32 (223, 179, 100, 255);
		SkyboxColor = new Color32 (158, 165, 074, 255);
	}
}
