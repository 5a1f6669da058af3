/*
 * Thief avatar, id 10, costing 1000, though it is fourth in the avatar list order.
 */
using UnityEngine;

/// <summary>
/// Avatar_ thief.
/// </summary>
public class Avatar_Thief : PlayerAvatarVO {
	public Avatar_Thief() : base(){
		Id				= 10;
		cost			= 1000;
		name 			= "Thief";
		ResourcePath 	= "Avatar/Avatar_Thief";
        trailColor      = new Color32(29, 30, 31, 255);
    }
}
