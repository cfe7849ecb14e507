/*
 * Common purchase logic for upgrades: subclasses supply what a purchase does and how time passes,
 * while this base tracks the level index, activation count and active flag. Upgrades with
 * maxActivatedTimes above zero count activations up to that cap; the rest advance one level per
 * purchase until the level array runs out. Init resets the counters and posts an initialization
 * notification naming this upgrade as sender.
 */
using UnityEngine;
using UnityEngine.Assertions;

public abstract class UpgradeBase : MonoBehaviour
{
    public UpgradeDataSO data;

    /// <summary>
    /// Called by UpgradesController once per elapsed second, with the second count.
    /// </summary>
    public abstract void ElapseSeconds(int seconds);

    protected abstract void OnPurchasedUpgrade();

    public int currentLevelId;
    public int activatedTimes;
    public bool isUpgradeActived;
    /// <summary>
    /// Virtual so subclasses can reset their own state; an override that skips the base leaves the
    /// counters unreset and no notification posted.
    /// </summary>
    public virtual void Init()
    {
        currentLevelId = 0;
        activatedTimes = 0;
        isUpgradeActived = false;

        GlobalData.Notification notification = new GlobalData.Notification();
        notification.sender = this;
        NotificationsManager.Instance.PostNotification(notification, GlobalData.GAME_EVENTS.ON_UPGRADE_INITIALIZATION);
    }

    public void PurchaseUpgrade(GlobalData.CURRENCY_TYPE type)
    {
        if (MaxLevelReached)
        {
            Debug.LogError("Upgrade: " + data.name + " cant be purchased by: " + type + ", max level for upgrade is reached");
            return;
        }

        if (!CanBePurchasedBy(type))
        {
            Debug.Log("Upgrade: " + data.name + " cant be purchased by: " + type);
            return;
        }

        int playerCoins = 10000;
        int playerDiamonds = 10000;
        switch (type)
        {
            case GlobalData.CURRENCY_TYPE.Coins:
                playerCoins -= data.levels[currentLevelId].coinPrice;
                break;
            case GlobalData.CURRENCY_TYPE.Diamonds:
                playerDiamonds -= data.levels[currentLevelId].diamondPrice;
                break;
            case GlobalData.CURRENCY_TYPE.SeeAd:
                break;
        }

        // Runs before the counters change, so a levelled subclass reads CurrentLevel as the level
        // just bought.
        OnPurchasedUpgrade();

        // Integration between simple and levelled upgrades
        if (IsUpgradeReactivable)
        {
            activatedTimes++;
        }
        else
        {
            // Levelled global upgrades
            currentLevelId++;
        }
    }

    /// <summary>
    /// Returns false for an exhausted levelled upgrade or for a reactivable one at its activation
    /// cap. Otherwise the result depends on the currency being enabled in the data and, for coins
    /// and diamonds, on the current level's price.
    /// </summary>
    public bool CanBePurchasedBy(GlobalData.CURRENCY_TYPE type)
    {
        bool value = false;

        if (MaxLevelReached && !IsUpgradeReactivable)
        {
            return value;
        }

        if (IsUpgradeReactivable && !CanBeReactivated)
        {
            return value;
        }

        int playerCoins = 10000;
        int playerDiamonds = 10000;

        switch (type)
        {
            case GlobalData.CURRENCY_TYPE.Coins:
                if (SellForCoins)
                {
                    // Purchases never advance currentLevelId for reactivable upgrades, so they
                    // always price from levels[0].
                    value = playerCoins >= data.levels[currentLevelId].coinPrice;
                }
                break;
            case GlobalData.CURRENCY_TYPE.Diamonds:
                if (SellForDiamonds)
                {
                    value = playerDiamonds >= data.levels[currentLevelId].diamondPrice;
                }
                break;
            case GlobalData.CURRENCY_TYPE.SeeAd:
                value = SellForAds;
                break;
        }
        return value;
    }

    /// <summary>
    /// MaxLevel is the level count, so after the last level is bought, currentLevelId equals it and
    /// sits one past the last valid index; for example, with 3 levels, three purchases take the id
    /// from 0 to 3.
    /// </summary>
    public bool MaxLevelReached
    {
        get{return currentLevelId == MaxLevel;}
    }

    #region Get Set
    protected UpgradeLevel CurrentLevel
    {
        get
        {
            // Guards the past-the-end id reached after the final level, returning a default level
            // of zeros instead of throwing.
            if (currentLevelId < 0 || currentLevelId >= data.levels.Length)
            {
                Debug.LogError("Something wrong happended, Error with current level id: " + currentLevelId);
                return new UpgradeLevel();
            }
            return data.levels[currentLevelId];
        }
    }

    protected bool SellForCoins
    {
        get
        {
            return data.sellForCoins;
        }
    }

    protected bool SellForDiamonds
    {
        get
        {
            return data.sellForDiamonds;
        }
    }

    protected bool SellForAds
    {
        get
        {
            return data.sellForAds;
        }
    }

    protected int MaxLevel
    {
        get
        {
            return data.levels.Length;
        }
    }

    /// <summary>
    /// A positive activation cap marks an upgrade as reactivable: counted activations at a single
    /// level rather than level progression.
    /// </summary>
    protected bool IsUpgradeReactivable
    {
        get
        {
            return data.maxActivatedTimes > 0;
        }
    }

    protected bool CanBeReactivated
    {
        get
        {
            return activatedTimes < data.maxActivatedTimes;
        }
    }

    // Analytics keys
    private string _type_key = "type";
    public string typeKey
    {
        get { return _type_key; }
    }

    private string _value_key = "value";
    public string valueKey
    {
        get { return _value_key; }
    }
    #endregion
}
