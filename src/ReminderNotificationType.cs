/// <summary>
/// Kinds of reminder notification the game can raise.
/// </summary>
public enum ReminderNotificationType
{
    BatchArrived,
    FishermanNotification,
    PendingPuzzleNotification,
    PendingToyNotification,
    PendingMissionsNotification,
    RouletteNotification,
    AccelerateBatchNotification,
    AllMenuNotification
}
