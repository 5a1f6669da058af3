/*
 * Soldier avatar: id 4, unlocked for 1000 Smash Cash, with its model loaded from Resources.
 */
using UnityEngine;

/// <summary>
/// Avatar_ army.
/// </summary>
public class Avatar_Army : PlayerAvatarVO {
	public Avatar_Army() : base(){
		Id				= 4;
		cost			= 1000;
		name 			= "Soldier";
		ResourcePath 	= "Avatar/Avatar_Army";
        trailColor      = new Color32(2, 14, 5, 255);
    }
}
