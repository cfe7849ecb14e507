/*
 * Drives one reminder icon whose meaning is chosen by notificationType. Each type maps to a
 * ReminderNotificationController property, and the icon shows only while that property holds and a
 * world is loaded. It refreshes when a world finishes loading, on enable, and every frame when
 * checkUpdate is set.
 */
using UnityEngine;

public class UIReminderIconController : MonoBehaviour
{
    
    public ReminderNotificationType notificationType;
    public GameObject notificationIcon;
    public bool checkUpdate;

    /// <summary>
    /// Tracks the icon's state so that SetActive runs only on a change. It starts true, so the
    /// first refresh hides the icon when the condition fails.
    /// </summary>
    private bool activedIcon = true;

    private void Awake()
    {
        GameDataManager.OnEndLoadingWorld += UpdateUI;
    }

    private void OnDestroy()
    {
        GameDataManager.OnEndLoadingWorld -= UpdateUI;
    }

    private bool CanShowNotification
    {
        get
        {
            // A type with no matching case stays false, which keeps the icon hidden.
            bool canShow = false;
            switch (notificationType)
            {
                case ReminderNotificationType.BatchArrived:
                    canShow = ReminderNotificationController.Instance.CanShowBatchArrivedNotification;
                    break;
                case ReminderNotificationType.FishermanNotification:
                    canShow = ReminderNotificationController.Instance.CanShowFishermanHookedNotification;
                    break;
                case ReminderNotificationType.PendingPuzzleNotification:
                    canShow = ReminderNotificationController.Instance.CanShowPuzzleNotification;
                    break;
                case ReminderNotificationType.PendingToyNotification:
                    canShow = ReminderNotificationController.Instance.CanShowToyPendingNotification;
                    break;
                case ReminderNotificationType.PendingMissionsNotification:
                    canShow = ReminderNotificationController.Instance.CanShowMissionPendingNotification;
                    break;
                case ReminderNotificationType.RouletteNotification:
                    canShow = ReminderNotificationController.Instance.CanUseFreeRoulette;
                    break;
                case ReminderNotificationType.AccelerateBatchNotification:
                    canShow = ReminderNotificationController.Instance.CanShowAccelerateBatchNotification;
                    break;
                case ReminderNotificationType.AllMenuNotification:
                    // ORs six conditions and stops at the first true one. The accelerate-batch
                    // condition is not among them, so on its own it does not light the menu icon.
                    canShow = ReminderNotificationController.Instance.CanShowBatchArrivedNotification ||
                              ReminderNotificationController.Instance.CanShowFishermanHookedNotification ||
                              ReminderNotificationController.Instance.CanShowPuzzleNotification ||
                              ReminderNotificationController.Instance.CanShowToyPendingNotification ||
                              ReminderNotificationController.Instance.CanShowMissionPendingNotification ||
                              ReminderNotificationController.Instance.CanUseFreeRoulette;
                    break;
            }
            
            return canShow;
        }
    }

    void Update()
    {
        if (!checkUpdate)
            return;
        UpdateUI();
    }

    public void UpdateUI()
    {
        
        // LoadedWorldData is checked first, so the short-circuit skips reading the controller
        // properties while a world is still loading.
        if (GameDataManager.Instance.LoadedWorldData && CanShowNotification)
        {
            if (!activedIcon)
            {
                notificationIcon.SetActive(true);
                activedIcon = true;    
            }
        }
        else if (activedIcon)
        {
            notificationIcon.SetActive(false);
            activedIcon = false;
        }
    }

    private void OnEnable()
    {
        UpdateUI();
    }
}
