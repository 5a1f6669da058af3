/*
 * Surfer Bro avatar, id 7, costing 1000. The prefab at this path must carry a
 * PlayerModelController.
 */
using UnityEngine;

/// <summary>
/// Avatar_ surfer.
/// </summary>
public class Avatar_Surfer : PlayerAvatarVO {
	public Avatar_Surfer() : base(){
		Id				= 7;
		cost			= 1000;
		name 			= "Surfer Bro";
		ResourcePath 	= "Avatar/Avatar_Surfer";
        trailColor      = new Color32(204, 63, 66, 255);
    }
}
