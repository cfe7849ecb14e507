/*
 * Shows screens by pushing them onto a stack, optionally hiding the screen below, and GoBack pops
 * the top one. The stack and the hidPreviousScreen flags stay in step, one entry each per push.
 * That lets GoBack tell whether to show again the screen now on top.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the showing screens as a stack; the top one is the screen in front.
/// </summary>
public class MenuController : MonoBehaviour
{
    public static MenuController instance;

    public List<MenuScreen> screens = new List<MenuScreen>();

    private readonly List<MenuScreen> screenStack = new List<MenuScreen>();
    // Whether showing each stacked screen hid the one under it, so going back shows that one again
    private readonly List<bool> hidPreviousScreen = new List<bool>();

    void Awake()
    {
        instance = this;
    }

    public MenuScreen GetScreenById(MenuScreenId screenId)
    {
        return screens.Find(screen => screen.ScreenId == screenId);
    }

    public bool IsScreenShowingById(MenuScreenId screenId)
    {
        return screenStack.Exists(screen => screen.ScreenId == screenId);
    }

    public void ShowScreen(MenuScreenId screenId, float animationTime)
    {
        // Looks the screen up by id, always hides the screen below, and uses the scale animation.
        ShowSubScreen(GetScreenById(screenId), animationTime, true, MenuScreen.TransitionAnimation.ScaleChange);
    }

    public void ShowSubScreen(MenuScreen screen, float animationTime, bool hidePreviousScreen, MenuScreen.TransitionAnimation animation)
    {
        if (hidePreviousScreen && screenStack.Count > 0)
        {
            screenStack[screenStack.Count - 1].Hide(animationTime);
        }

        screenStack.Add(screen);
        hidPreviousScreen.Add(hidePreviousScreen);
        screen.Show(animationTime, animation);

        MenuSystem.ShowedScreen();
    }

    public void GoBack(float animationTime)
    {
        // With an empty stack GoBack does nothing, and MenuSystem is not told.
        if (screenStack.Count == 0)
        {
            return;
        }

        int top = screenStack.Count - 1;
        var screen = screenStack[top];
        bool showPrevious = hidPreviousScreen[top];
        screenStack.RemoveAt(top);
        hidPreviousScreen.RemoveAt(top);
        screen.Hide(animationTime);

        if (showPrevious && screenStack.Count > 0)
        {
            // After the removal, top - 1 is the new top screen.
            screenStack[top - 1].Show(animationTime);
        }

        MenuSystem.WentBack();
    }
}
