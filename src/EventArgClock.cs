/// <summary>
/// Sent with clockButton.ChangedStatus: the state the clock has just entered.
/// </summary>
public class EventArgClock
{
    public State Status;
}
