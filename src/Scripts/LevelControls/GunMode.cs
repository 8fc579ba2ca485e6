/// <summary>
/// Names four weapon modes, numbered 0 to 3 in the order listed.
/// </summary>
public enum GunMode
{
    Gun,
    Chainsaw,
    MiniGun,
    Flamer
}
