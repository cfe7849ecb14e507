using UnityEngine;

/// <summary>
/// This class check for a new penguin unlock and show a UI
/// </summary> 
public class NewPenguinController : MonoBehaviour
{
    private void Start()
    {
        PingusManager.Instance.OnPenguinSpawn += OnNewPenguinDiscovered;
    }

    /// <summary>
    /// Shows the unlock pop-up only for a save flagged as a new penguin and an order above zero,
    /// and reports the unlock to analytics.
    /// </summary>
    void OnNewPenguinDiscovered(int order, SpawnType spawnType, MergeableType mergeableType)
    {
        if (GameDataManager.Instance.GetWorldSavedData().PenguinsData.isNewPenguin && order > 0)
        {
            var worldId = GameDataManager.Instance.CurrentWorldId;
            MenuController.instance.ShowScreen(MenuScreenId.NewPenguin, 0.3f);
            UnityAnalyticsManager.Instance.UnlockPenguinEvent(PingusManager.Instance.GetPenguinIdByOrder(order), order, worldId);
        }
    }
}
