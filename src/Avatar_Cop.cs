/*
 * Yes Officer avatar, id 6. The id is appended to the owned avatar ids once bought.
 */
using UnityEngine;

/// <summary>
/// Avatar_ cop.
/// </summary>
public class Avatar_Cop : PlayerAvatarVO {
	public Avatar_Cop() : base(){
		Id				= 6;
		cost			= 1000;
		name 			= "Yes Officer";
		ResourcePath 	= "Avatar/Avatar_Cop";
        trailColor      = new Color32(26, 55, 114, 255);
    }
}
