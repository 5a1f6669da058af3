/// <summary>
/// An event with no data; the purchase command dispatches it after a successful purchase.
/// </summary>
public class IAPUnlockEvent : BaseEvent
{
    public IAPUnlockEvent ()
    {
    }
}
