/*
 * Wrestler avatar, id 9, costing 1000. Clicking it when owned makes it the current avatar.
 */
using UnityEngine;

/// <summary>
/// Avatar_ wrestler.
/// </summary>
public class Avatar_Wrestler : PlayerAvatarVO {
	public Avatar_Wrestler() : base(){
		Id				= 9;
		cost			= 1000;
		name 			= "Wrestler";
		ResourcePath 	= "Avatar/Avatar_Wrestler";
        trailColor      = new Color32(112, 11, 130, 255);
    }
}
