/*
 * Tracks toys as locked, pending or unlocked. UnlockRandomCollectible marks one random locked toy
 * as pending and reports how many toys are now pending. ClaimPendingCollectibles turns every
 * pending toy into an unlocked one and then raises a single event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The toys: a reward makes a locked toy pending, and claiming unlocks the pending ones.
/// </summary>
public class CollectiblesController : Singleton<CollectiblesController>
{
    [Serializable]
    public class Toy
    {
        public string toyName;
        public bool isPending;
        public bool isUnlocked;
    }

    public List<Toy> toys = new List<Toy>();

    public event Action<int> CollectiblePending;
    public event Action CollectibleUnlocked;

    public void UnlockRandomCollectible()
    {
        // With no locked toy left, the call changes nothing and sends no event.
        var lockedToys = toys.Where(toy => !toy.isPending && !toy.isUnlocked).ToList();
        if (lockedToys.Count == 0)
        {
            return;
        }

        // Random.Range with integer bounds excludes the upper one, so any index in the list can be
        // picked.
        lockedToys[UnityEngine.Random.Range(0, lockedToys.Count)].isPending = true;
        CollectiblePending?.Invoke(toys.Count(toy => toy.isPending));
    }

    public bool HasPendingCollectibles()
    {
        return toys.Exists(toy => toy.isPending);
    }

    public void ClaimPendingCollectibles()
    {
        if (!HasPendingCollectibles())
        {
            return;
        }

        foreach (var toy in toys.Where(toy => toy.isPending))
        {
            toy.isPending = false;
            toy.isUnlocked = true;
        }
        CollectibleUnlocked?.Invoke();
    }
}
