/*
 * Nun avatar, id 8, costing 1000. It shows unlocked if owned or if the in-app unlock is set.
 */
using UnityEngine;

/// <summary>
/// Avatar_ nun.
/// </summary>
public class Avatar_Nun : PlayerAvatarVO {
	public Avatar_Nun() : base(){
		Id				= 8;
		cost			= 1000;
		name 			= "Nun";
		ResourcePath 	= "Avatar/Avatar_Nun";
        trailColor      = new Color32(14, 14, 14, 255);
    }
}
