/// <summary>
/// Enemy ids; PED is Pedestrian_Referee_2.ID, so a recycled referee goes back to its pool.
/// </summary>
public enum EnemyCharacter
{
	PED = 5
}
