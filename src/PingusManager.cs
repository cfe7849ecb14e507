using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The penguins of the world: their data by order, and the spawns that update the saved penguins.
/// </summary>
public class PingusManager : Singleton<PingusManager>
{
    public List<PenguinSO> penguins = new List<PenguinSO>();

    public event Action<int, SpawnType, MergeableType> OnPenguinSpawn;

    public PenguinSO GetPenguinDataByOrder(int order)
    {
        return penguins.Find(penguin => penguin.order == order);
    }

    public int GetPenguinIdByOrder(int order)
    {
        return GetPenguinDataByOrder(order).id;
    }

    public List<PenguinSO> GetPenguinListByCategory(PenguinCategory categoryId)
    {
        return penguins.Where(penguin => penguin.category.categoryId == categoryId).OrderBy(penguin => penguin.order).ToList();
    }

    /// <summary>
    /// A penguin of a higher order than any before is new; a merge spawns the merged penguin.
    /// </summary>
    public void SpawnPenguin(int order, SpawnType spawnType)
    {
        var penguinsData = GameDataManager.Instance.GetWorldSavedData().PenguinsData;

        penguinsData.isNewPenguin = order > penguinsData.MaxUnlockedPenguinOrder;
        if (penguinsData.isNewPenguin)
        {
            penguinsData.MaxUnlockedPenguinOrder = order;
        }

        if (spawnType == SpawnType.Batch)
        {
            penguinsData.ArrivedPenguinsValue++;
            UnityAnalyticsManager.Instance.ArrivePenguinEvent(GetPenguinIdByOrder(order), order, GameDataManager.Instance.CurrentWorldId, penguinsData.MaxUnlockedPenguinOrder);
        }
        else if (spawnType == SpawnType.Store)
        {
            penguinsData.BoughtPenguinsValue++;
        }

        OnPenguinSpawn?.Invoke(order, spawnType, MergeableType.Penguin);
    }
}
