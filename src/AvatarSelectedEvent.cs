/// <summary>
/// Avatar selected event.
/// </summary>
public class AvatarSelectedEvent : BaseEvent
{
	/// <summary>
	/// Carries no data. Listeners read CurrentAvatar from user data.
	/// </summary>
	public AvatarSelectedEvent() 
	{
        
    }
}
