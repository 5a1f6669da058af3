/*
 * Zombie avatar, id 13. At 10000 Smash Cash it is the most expensive of all listed avatars.
 */
using UnityEngine;

/// <summary>
/// Avatar_ zombie.
/// </summary>
public class Avatar_Zombie : PlayerAvatarVO {
	public Avatar_Zombie() : base(){
		Id				= 13;
		cost			= 10000;
		name 			= "Zombie";
		ResourcePath 	= "Avatar/Avatar_Zombie";
        trailColor      = new Color32(54, 51, 31, 255);
    }
}
