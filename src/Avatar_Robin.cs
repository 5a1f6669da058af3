/*
 * Sidekick avatar, id 12, costing 5000. Its name and cost appear in the purchase confirmation
 * prompt.
 */
using UnityEngine;

/// <summary>
/// Avatar_ robin.
/// </summary>
public class Avatar_Robin : PlayerAvatarVO {
	public Avatar_Robin() : base(){
		Id				= 12;
		cost			= 5000;
		name 			= "Sidekick";
		ResourcePath 	= "Avatar/Avatar_Robin";
        trailColor      = new Color32(160, 130, 1, 255);
    }
}
