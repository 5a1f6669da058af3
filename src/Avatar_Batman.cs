/*
 * SuperHero avatar, id 11. With fewer than 5000 coins, clicking it opens the purchase teaser
 * instead.
 */
using UnityEngine;

/// <summary>
/// Avatar_ batman.
/// </summary>
public class Avatar_Batman : PlayerAvatarVO {
	public Avatar_Batman() : base(){
		Id				= 11;
		cost			= 5000;
		name 			= "SuperHero";
		ResourcePath 	= "Avatar/Avatar_Batman";
        trailColor      = new Color32(37, 37, 38, 255);
    }
}
