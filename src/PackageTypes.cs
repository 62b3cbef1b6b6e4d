/// <summary>
/// The character packages (gp.pIndex, "PlayerSel"), which pick the coin bonus of a run: Star none,
/// Standard once and Professional twice the level coins. Int constants, not an enum, so they can
/// be case labels in a switch on a SealedFloat.
/// </summary>
public static class PackageTypes
{
    public const int Star = 0;
    public const int Standard = 1;
    public const int Professional = 2;
}
