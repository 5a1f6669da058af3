/// <summary>
/// Character ids; SOCCER is Pedestrian_Ball.ID, so a recycled ball goes back to its pool.
/// </summary>
public enum CharacterTypes
{
	SOCCER = 3
}
