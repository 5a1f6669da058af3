/*
 * Benerner avatar, id 5. Its 1000 cost is subtracted from the coin count when a purchase is
 * confirmed.
 */
using UnityEngine;

/// <summary>
/// Avatar_ banana.
/// </summary>
public class Avatar_Banana : PlayerAvatarVO {
	public Avatar_Banana() : base(){
		Id				= 5;
		cost			= 1000;
		name 			= "Benerner";
		ResourcePath 	= "Avatar/Avatar_Banana";
        trailColor      = new Color32(131, 121, 1, 255);
    }
}
