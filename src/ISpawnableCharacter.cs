/// <summary>
/// A character that CharacterSpawnController takes from a pool, places and recycles.
/// </summary>
public interface ISpawnableCharacter
{
	/// <summary>
	/// The pedestrian ID that maps the character to its pool.
	/// </summary>
	int CharacterID { get; }

	/// <summary>
	/// Turns the character to face the given yaw in degrees.
	/// </summary>
	void SetDirection(int yRotation);
}
