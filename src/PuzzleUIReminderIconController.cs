/*
 * Shows a reminder icon for one puzzle category when a world is loaded and that puzzle has pending
 * pieces to notify. The None category always hides the icon. It refreshes when a world finishes
 * loading and on enable, not every frame.
 */
using UnityEngine;


public class PuzzleUIReminderIconController : MonoBehaviour
{
    public PenguinCategory puzzleCategory;

    public GameObject notificationIcon;

    private void Awake()
    {
        GameDataManager.OnEndLoadingWorld += UpdateUI;
    }

    private void OnDestroy()
    {
        GameDataManager.OnEndLoadingWorld -= UpdateUI;
    }

    public void UpdateUI()
    {
        if (puzzleCategory == PenguinCategory.None)
        {
            notificationIcon.SetActive(false);
            return;
        }
        
        // Unlike the other reminder icons, this one calls SetActive on every refresh instead of
        // tracking the icon's state.
        if (GameDataManager.Instance.LoadedWorldData && CanShowNotification)
        {
            notificationIcon.SetActive(true);
        }
        else
        {
            notificationIcon.SetActive(false);
        }
    }

    private bool CanShowNotification
    {
        get
        {
            return PuzzleController.instance.PuzzleData.GetPuzzleByCategory(puzzleCategory).CanNotifyPendingPieces();
        }
    }

    private void OnEnable()
    {
        UpdateUI();
    }
}
