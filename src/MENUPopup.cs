/*
 * Settings menu pop-up that shows the game version and a background for the current camera room,
 * and holds a hidden save-reset gesture. Tapping the delete button 15 times, each tap within 1.5
 * seconds of the previous one, sets GameDataManager.CanDeleteSaveGame. One coroutine watches the
 * taps and resets the counter when they stop.
 */
using Stores;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MENUPopup : MenuScreen
{
    public Text versionText;

    public GameObject fishermanBackground;
    public GameObject parkBackground;
    public GameObject toyRoomBackground;

    float lastClickTime = -10f;
    bool deletingSavegame;
    int clickedTimes;

    const float waitSeconds = 1.5f;
    const int clickTimes = 15;

    #region OverrideMenu

    public override MenuScreenId ScreenId { get { return MenuScreenId.MenuUI; } }

    public override void Show(float animationTime, TransitionAnimation animationType)
    {
        base.Show(animationTime, animationType);

        SetBackgrounds();
    }

    private void SetBackgrounds()
    {
        // All three backgrounds are switched off first so that only the current room's one shows;
        // a room outside the switch shows none.
        fishermanBackground.SetActive(false);
        parkBackground.SetActive(false);
        toyRoomBackground.SetActive(false);

        versionText.text = "Version " + GameDataManager.Instance.CurrentGameVersionId;

        switch (CameraMovement.Instance.CurrentRoom)
        {
            case GlobalData.CameraRoomsIndex.FISHERMAN:
                fishermanBackground.SetActive(true);
                break;
            case GlobalData.CameraRoomsIndex.MAIN_GAME:
                parkBackground.SetActive(true);
                break;
            case GlobalData.CameraRoomsIndex.TOY_ROOM:
                toyRoomBackground.SetActive(true);
                break;
            default:
                break;
        }
    }

    #endregion

    public void CloseMENUPopUp()
    {
        MenuController.instance.GoBack(0.3f);
    }

    public void OnClickDeleteSavegame()
    {
        clickedTimes++;

        // Each tap pushes the deadline forward. The deletingSavegame flag stops a second coroutine
        // from starting while one is running.
        lastClickTime = Time.time;
        if (!deletingSavegame)
            StartCoroutine(DeleteSavegameCoroutine());
    }

    IEnumerator DeleteSavegameCoroutine()
    {
        bool canDelete = false;
        deletingSavegame = true;

        // Checks once per frame until 1.5 s pass with no tap or the count reaches 15. Tapping
        // every second keeps it running; a 2 s pause ends it and resets the count to zero.
        while (Time.time < lastClickTime + waitSeconds && !canDelete)
        {
            if (clickedTimes >= clickTimes)
            {
                canDelete = true;
            }

            yield return null;
        }

        deletingSavegame = false;
        clickedTimes = 0;

        if (canDelete)
        {
            GameDataManager.Instance.CanDeleteSaveGame = true;
        }
    }
}
