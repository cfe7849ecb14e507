/// <summary>
/// The puzzle card screen; it has no behaviour beyond the base screen.
/// </summary>
public class PuzzleCardUI : MenuScreen
{
    public override MenuScreenId ScreenId => MenuScreenId.PuzzleCardUI;
}
