/// <summary>
/// Game modes: distance, get coin, get item, and endless.
/// </summary>
public enum GameType
{
	Distance,
	GetCoin,
    GetItem,
    Endless
}
