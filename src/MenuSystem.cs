/// <summary>
/// Events of the menu stack, raised by MenuController.
/// </summary>
public static class MenuSystem
{
    public static event System.Action OnShowedScreen;
    public static event System.Action OnGoBack;

    public static void ShowedScreen()
    {
        OnShowedScreen?.Invoke();
    }

    public static void WentBack()
    {
        OnGoBack?.Invoke();
    }
}
