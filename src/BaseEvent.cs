/// <summary>
/// Base event. Every event dispatched through the <c>EventDispatcher</c> derives from it.
/// </summary>
public class BaseEvent
{
	public BaseEvent()
	{
	}
}
