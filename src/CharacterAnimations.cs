/// <summary>
/// Animator trigger names shared by the characters.
/// </summary>
public enum CharacterAnimations
{
	WALK,
	DEAD,
	SLEEP
}
