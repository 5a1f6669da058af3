/*
 * Tints the cloud and terrain material colors and the skybox _Tint property, and slowly turns the
 * skybox. Start applies the default scheme. ChangeTintScheme picks a new random color for each of
 * the three from ColorList and starts a coroutine. Every 0.05 s the coroutine moves each RGB
 * channel one step toward its target until all three materials are within 1 per channel. Update
 * lowers _Rotation each frame and wraps it back to 360.
 */
using UnityEngine;
using System.Collections;

public class WorldTintController : MonoBehaviour {

    public Material CloudMaterial;
    public Material TerrainMaterial;
    public Material SkyboxMaterial;

    public static WorldTintController Instance;

    private float skyboxRotationSpeed = 2f;
    private float currentSkyboxRotation = 360f;

	private const float BLEND_TIME = 2f;

	/// <summary>
	/// Eight entries; the int overload of Random.Range picks indexes 0 to 7, and the three targets
	/// may repeat.
	/// </summary>
	private Color32[] ColorList = new Color32[] {
		 new Color32(188, 102, 025, 255),
		 new Color32(058, 068, 069, 255),
		 new Color32(210, 103, 103, 255),
		 new Color32(103, 210, 139, 255),
		 new Color32(103, 179, 210, 255),
		 new Color32(158, 165, 074, 255),
		 new Color32(116, 103, 210, 255),
		 new Color32(212, 092, 164, 255)
	};

	public WorldTintController()
	{
	}

	void Start () {
        Instance = this;
        CloudMaterial.color = new TintScheme_Default().CloudColor;
		TerrainMaterial.color = new TintScheme_Default().TerrainColor;
		SkyboxMaterial.SetColor("_Tint", new TintScheme_Default().SkyboxColor);
    }

	public void ChangeTintScheme () {
		TintSchemeVO newTintScheme = new TintSchemeVO();
		newTintScheme.CloudColor = ColorList[Random.Range(0, ColorList.Length)];
		newTintScheme.TerrainColor = ColorList[Random.Range(0, ColorList.Length)];
		newTintScheme.SkyboxColor = ColorList[Random.Range(0, ColorList.Length)];
		StartCoroutine(BlendToTintScheme(newTintScheme));
	}

	private IEnumerator BlendToTintScheme (TintSchemeVO newTintScheme) {
		// The deltas are computed from the colors one frame after the call.
		yield return null;

		Vector3 cloudDelta = ColorDelta(newTintScheme.CloudColor, CloudMaterial.color);
		Vector3 terrainDelta = ColorDelta(newTintScheme.TerrainColor, TerrainMaterial.color);
		Vector3 skyboxDelta = ColorDelta(newTintScheme.SkyboxColor, SkyboxMaterial.GetColor("_Tint"));

		bool isBlendComplete = false;
		while(!isBlendComplete) {
			bool isCloudBlendComplete = ApplyColorDelta(CloudMaterial, cloudDelta, newTintScheme.CloudColor);
			bool isTerrainBlendComplete = ApplyColorDelta(TerrainMaterial, terrainDelta, newTintScheme.TerrainColor);
			bool isSkyboxBlendComplete = ApplyColorDeltaSkyBox(SkyboxMaterial, skyboxDelta, newTintScheme.SkyboxColor);
			if(isCloudBlendComplete && isTerrainBlendComplete && isSkyboxBlendComplete) {
				isBlendComplete = true;
			}
			yield return new WaitForSeconds(0.05f);
		}
	}

	private Vector3 ColorDelta(Color32 newColor, Color32 oldColor) {
		// Returns only the sign of each channel difference. Any nonzero integer difference times
		// 10 is at least 10 in size, so it clamps to ±1; equal channels give 0. For example,
		// target 210 and current 97 gives +1.
		return new Vector3()
	        {
	            x = Mathf.Clamp((newColor.r - oldColor.r) * 10f, -1, 1),
	            y = Mathf.Clamp((newColor.g - oldColor.g) * 10f, -1, 1),
	            z = Mathf.Clamp((newColor.b - oldColor.b) * 10f, -1, 1)
	        };
	}

	// Returns true if colorDelta has completed
	private bool ApplyColorDelta(Material material, Vector3 deltaColor, Color32 newColor) {
		Color32 current = material.color;
		bool isComplete = true;

		// A channel stops once it is within 1 of its target. Going from 97 to 210 takes 112 steps,
		// at least 5.6 s at 0.05 s each.
		if (Mathf.Abs(current.r - newColor.r) > 1f) {
			isComplete = false;
			// The byte plus float sum is cast back to byte. Deltas are only -1, 0 or 1, so 200 +
			// -1 becomes 199.
			current.r = (byte)(current.r + deltaColor.x);
		}
		if (Mathf.Abs(current.g - newColor.g) > 1f) {
			isComplete = false;
			current.g = (byte)(current.g + deltaColor.y);
		}
		if (Mathf.Abs(current.b - newColor.b) > 1f) {
			isComplete = false;
			current.b = (byte)(current.b + deltaColor.z);
		}
		// Writes all three channels back together each step, even those already finished.
		material.color = current;

		return isComplete;
	}

	// Returns true if colorDelta has completed for skybox
	private bool ApplyColorDeltaSkyBox(Material material, Vector3 deltaColor, Color32 newColor) {
		Color32 current = material.GetColor("_Tint");
		bool isComplete = true;
		// Same per-channel stepping as ApplyColorDelta, applied to the skybox _Tint property
		// instead of the material color.
		if (Mathf.Abs(current.r - newColor.r) > 1f) {
			isComplete = false;
			current.r = (byte)(current.r + deltaColor.x);
		}
		if (Mathf.Abs(current.g - newColor.g) > 1f) {
			isComplete = false;
			current.g = (byte)(current.g + deltaColor.y);
		}
		if (Mathf.Abs(current.b - newColor.b) > 1f) {
			isComplete = false;
			current.b = (byte)(current.b + deltaColor.z);
		}
		material.SetColor("_Tint", current);

		return isComplete;
	}

	void Update () {
        // At 2 degrees per second from 360, one full turn takes 180 s before the value wraps back
        // to 360.
        currentSkyboxRotation -= skyboxRotationSpeed * Time.deltaTime;
        if(currentSkyboxRotation <= 0) {
        	currentSkyboxRotation = 360f;
        }
        SkyboxMaterial.SetFloat("_Rotation", currentSkyboxRotation);
	}
}
