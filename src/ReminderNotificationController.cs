/*
 * Turns game events into in-game reminder events, each raised only when its matching CanShow
 * property holds. Awake subscribes the private handlers to events on the batch, fisherman, puzzle,
 * collectibles, missions and roulette singletons, so those singletons must already exist at that
 * point. UIReminderIconController also reads the same properties directly to poll the current
 * state. Most of the conditions also require BatchController's ActivedNotifications.
 */
using UnityEngine;

public class ReminderNotificationController : Singleton<ReminderNotificationController>
{
    public delegate void ReminderNotificationEvent();

    // Batch Arrived Notification
    public static event ReminderNotificationEvent ShowBatchArrivedNotification;
    private void OnBatchArrived()
    {
        if (CanShowBatchArrivedNotification)
        {
            ShowBatchArrivedNotification?.Invoke();
        }
    }

    public bool CanShowBatchArrivedNotification
    {
        get
        {
            GlobalData.CameraRoomsIndex currentRoom = CameraMovement.Instance.CurrentRoom;
            // This is true only while the camera is in the fisherman or toy room and the current
            // batch still has pingus.
            if (currentRoom == GlobalData.CameraRoomsIndex.FISHERMAN || currentRoom == GlobalData.CameraRoomsIndex.TOY_ROOM)
            {
                if (!BatchController.instance.CurrentBatch.IsEmpty() && BatchController.instance.ActivedNotifications)
                {
                    return true;
                }
            }

            return false;
        }
    }
    
    
    // Fisherman Notification
    public static event ReminderNotificationEvent ShowFishermanHookedNotification;
    private void OnFishermanHookedSomething()
    {
        if (CanShowFishermanHookedNotification)
        {
            ShowFishermanHookedNotification?.Invoke();
        }
    }

    public bool CanShowFishermanHookedNotification
    {
        get
        {
            if (BatchController.instance.CurrentBatch == null)
                return false;
            
            GlobalData.CameraRoomsIndex currentRoom = CameraMovement.Instance.CurrentRoom;
            if (currentRoom == GlobalData.CameraRoomsIndex.TOY_ROOM || currentRoom == GlobalData.CameraRoomsIndex.FISHERMAN)
            {
                if (FishermanController.instance.RemainingTime <= 0)
                {
                    // The fisherman timer must have run out, and the fisherman tutorial batch must
                    // be done. Either that batch is current and empty, or a later batch is
                    // current. If that id were 3, batch 3 with pingus left gives false, while
                    // batch 3 empty or batch 4 gives true.
                    if ((BatchController.instance.CurrentBatch.currentBatch == TutorialConditionChecker.BATCH_ID_FOR_FISHERMAN_TUTORIAL && BatchController.instance.CurrentBatch.IsEmpty()) || BatchController.instance.CurrentBatch.currentBatch > TutorialConditionChecker.BATCH_ID_FOR_FISHERMAN_TUTORIAL)
                        return true;
                }
            }

            return false;
        }
    }
    
    
    // Puzzle Notification
    
    public static event ReminderNotificationEvent ShowPuzzleNotification;
    
    /// <summary>
    /// The pieces count passed in is not used. The property reads the total pending count from
    /// PuzzleData instead.
    /// </summary>
    private void OnPuzzlePiecePendingUpdate(int pieces)
    {
        if (CanShowPuzzleNotification)
        {
            ShowPuzzleNotification?.Invoke();
        }
    }

    private void OnPuzzlePieceUnlocked()
    {
        if (CanShowPuzzleNotification)
        {
            ShowPuzzleNotification?.Invoke();
        }
    }

    public bool CanShowPuzzleNotification
    {
        get
        {
            return PuzzleController.instance.PuzzleData.GetPendingPiecesAmount() > 0 && BatchController.instance.ActivedNotifications;
        }
    }
    
    
    // Toy Notification
    
    public static event ReminderNotificationEvent ShowToyNotification;
    
    /// <summary>
    /// As with puzzles, the count argument is ignored, and the property asks CollectiblesController
    /// directly.
    /// </summary>
    private void OnToyPendingUpdate(int pendingCount)
    {
        if (CanShowToyPendingNotification)
        {
            ShowToyNotification?.Invoke();
        }
    }

    private void OnToyPendingUnlocked()
    {
        if (CanShowToyPendingNotification)
        {
            ShowToyNotification?.Invoke();
        }
    }
    
    public bool CanShowToyPendingNotification
    {
        get
        {
            return CollectiblesController.Instance.HasPendingCollectibles() && BatchController.instance.ActivedNotifications;
        }
    }
    
    // Mission Notification
    public static event ReminderNotificationEvent ShowMissionNotification;

    private void OnMissionPendingUpdate()
    {
        if (CanShowMissionPendingNotification)
        {
            ShowMissionNotification?.Invoke();
        }
    }

    public bool CanShowMissionPendingNotification
    {
        get { return MissionsManager.instance.HasAnUnclaimedMission() && BatchController.instance.ActivedNotifications; }
    }
    
    
    // Roulette Notification
    
    public static event ReminderNotificationEvent ShowRouletteNotification;

    private void OnFreeRouletteAvailable()
    {
        if (CanUseFreeRoulette)
        {
            ShowRouletteNotification?.Invoke();
        }
    }

    public bool CanUseFreeRoulette
    {
        get
        {
            if (BatchController.instance.CurrentBatch == null)
                return false;
            
            // Uses the same tutorial gate as the fisherman check, but with the roulette batch id.
            // It also holds only until the first roulette has been spun.
            return ((BatchController.instance.CurrentBatch.currentBatch == TutorialConditionChecker.BATCH_ID_FOR_ROULETTE && BatchController.instance.CurrentBatch.IsEmpty()) || BatchController.instance.CurrentBatch.currentBatch > TutorialConditionChecker.BATCH_ID_FOR_ROULETTE) && !RouletteManager.instance.HasSpunFirstRoulette() && BatchController.instance.ActivedNotifications;
        }
    }
    
    public static event ReminderNotificationEvent ShowAccelerateBatchNotification;

    private void OnAccelerateBatch()
    {
        if (CanShowAccelerateBatchNotification)
        {
            ShowAccelerateBatchNotification?.Invoke();
        }
    }

    public bool CanShowAccelerateBatchNotification
    {
        // Offered only when ads to accelerate the batch remain and the current batch is empty.
        get { return BatchController.instance.HasRemainingAdsToAccelerate() && 
        BatchController.instance.ActivedNotifications &&
        BatchController.instance.CurrentBatch.IsEmpty(); }
    }
    
    private void Awake()
    {
        BatchController.instance.BatchArrived += OnBatchArrived;
        // Both handlers run on every batch arrival. One needs the batch to be non-empty and the
        // other needs it to be empty, so at most one of the two events fires per arrival.
        BatchController.instance.BatchArrived += OnAccelerateBatch;

        FishermanController.instance.FishermanTimerEnd += OnFishermanHookedSomething;

        PuzzleController.instance.PuzzlePiecePending += OnPuzzlePiecePendingUpdate;
        PuzzleController.instance.PuzzlePieceUnlocked += OnPuzzlePieceUnlocked;
        
        CollectiblesController.Instance.CollectiblePending += OnToyPendingUpdate;
        CollectiblesController.Instance.CollectibleUnlocked += OnToyPendingUnlocked;

        MissionsManager.instance.MissionUpdated += OnMissionPendingUpdate;
        
        RouletteManager.instance.RouletteReset += OnFreeRouletteAvailable;
        
    }
}
