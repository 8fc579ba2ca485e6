/// <summary>
/// Five states whose names match the main menu's panels of the same names.
/// </summary>
public enum MenuStatus
{
    Start,
    Weapons,
    Level,
    Perks,
    Loading
}
