/// <summary>
/// Avatar_ soccer. Default avatar.
/// </summary>
public class Avatar_Soccer : PlayerAvatarVO {
	public Avatar_Soccer() : base(){
		Id				= 1;
		// Costs 0, so the coin check always passes for this avatar.
		cost			= 0;
		name 			= "Footballer";
		ResourcePath 	= "Avatar/Avatar_Soccer";
        trailColor      = new UnityEngine.Color32(2, 101, 131, 255);
    }
}
