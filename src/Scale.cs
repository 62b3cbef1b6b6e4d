/// <summary>
/// Five members named after powers of ten, one to ten thousand.
/// </summary>
public enum Scale
{
    _1,
    _10,
    _100,
    _1000,
    _10000
}
