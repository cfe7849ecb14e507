/*
 * Screen with no behaviour of its own beyond identifying itself to the menu system as
 * NoConnectionUI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NoConnectionUI : MenuScreen
{
    public override MenuScreenId ScreenId => MenuScreenId.NoConnectionUI;
}
