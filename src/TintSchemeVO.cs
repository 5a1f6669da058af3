/*
 * Groups the cloud, terrain and skybox tint colors of one scheme.
 */
using UnityEngine;

public class TintSchemeVO {
	public Color32 CloudColor; 
	public Color32 TerrainColor; 
	public Color32 SkyboxColor; 

	public TintSchemeVO()
	{
	}
}
