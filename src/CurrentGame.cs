/// <summary>
/// This build of the game. Version is sent with every server call (in PV, after the device id).
/// </summary>
public static class CurrentGame
{
    public const string Version = "1.0";
}
