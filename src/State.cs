/// <summary>
/// Three states: Active, Disable and Fill; Active is the default.
/// </summary>
public enum State
{
    Active,
    Disable,
    Fill
}
