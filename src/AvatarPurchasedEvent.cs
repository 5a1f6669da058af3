/// <summary>
/// Avatar purchased event.
/// </summary>
public class AvatarPurchasedEvent : BaseEvent
{
	public AvatarPurchasedEvent()
	{
	}
}
