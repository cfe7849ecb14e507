/// <summary>
/// The visitors' book screen; it has no behaviour beyond the base screen.
/// </summary>
public class PingudexUI : MenuScreen
{
    public override MenuScreenId ScreenId => MenuScreenId.PingudexUI;
}
