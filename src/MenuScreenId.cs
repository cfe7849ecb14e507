/// <summary>
/// Names each menu screen; every MenuScreen subclass returns one through ScreenId.
/// </summary>
public enum MenuScreenId
{
    AcceleratorUI,
    DiscoveryRewardUI,
    InAppStoreUI,
    MenuUI,
    MissionsUI,
    NewPenguin,
    NewFloatieUI,
    NoConnectionUI,
    PenguinStoreUI,
    PingudexUI,
    PuzzleCardUI
}
