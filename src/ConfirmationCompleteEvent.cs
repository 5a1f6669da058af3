/// <summary>
/// Event carrying a yes/no answer; ConfirmationPrompt raises it with true or false.
/// </summary>
public class ConfirmationCompleteEvent : BaseEvent 
{
    public bool Result;


    public ConfirmationCompleteEvent(bool result) : base()
    {
        Result = result;
    }
}
