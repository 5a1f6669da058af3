/*
 * Sumo Wrestler avatar, id 3. While locked, its item shows "1000 Smash Cash" as the cost text.
 */
using UnityEngine;

/// <summary>
/// Avatar_ sumo.
/// </summary>
public class Avatar_Sumo : PlayerAvatarVO {
	public Avatar_Sumo() : base(){
		Id				= 3;
		cost			= 1000;
		name 			= "Sumo Wrestler";
		ResourcePath 	= "Avatar/Avatar_Sumo";
        trailColor      = new Color32(179, 145, 102, 255);
    }
}
