/// <summary>
/// Two currency kinds stored in a byte: Coin and Gem.
/// </summary>
public enum Currency : byte
{
    Coin,
    Gem
}
