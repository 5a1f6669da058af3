/*
 * American Footballer avatar, id 2. At 100 Smash Cash it is the cheapest paid unlock among the
 * listed avatars.
 */
using UnityEngine;

/// <summary>
/// Avatar_ football.
/// </summary>
public class Avatar_Football : PlayerAvatarVO {
	public Avatar_Football() : base(){
		Id				= 2;
		cost			= 100;
		name 			= "American Footballer";
		ResourcePath 	= "Avatar/Avatar_Football";
        trailColor      = new Color32(30, 102, 18, 255);
    }
}
