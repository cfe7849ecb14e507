/// <summary>
/// The penguin store screen; it has no behaviour beyond the base screen.
/// </summary>
public class PenguinStoreUI : MenuScreen
{
    public override MenuScreenId ScreenId => MenuScreenId.PenguinStoreUI;
}
