/*
 * Holds one shared instance of each avatar. The avatar select screen creates one item per entry,
 * in this array's order.
 */
using UnityEngine;

/// <summary>
/// Avatar list. Collection of all <c>PlayerAvatarVO</c>
/// </summary>
public static class AvatarList
{
	public static PlayerAvatarVO[] Avatars = { new Avatar_Soccer(), new Avatar_Football(), new Avatar_Sumo(), new Avatar_Thief(), new Avatar_Army(), new Avatar_Cop(), new Avatar_Surfer(), new Avatar_Nun(), new Avatar_Wrestler(), new Avatar_Banana(), new Avatar_Robin(), new Avatar_Batman(), new Avatar_Zombie()};
}
