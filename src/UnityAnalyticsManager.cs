/*
 * Sends gameplay events to Unity Analytics. Each public method packs its arguments into a
 * parameter dictionary under fixed keys and forwards it with a constant event name. Currencies are
 * sent as enum names, and the penguin arrival, purchase and sale events also carry the highest
 * unlocked order at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalyticsManager : Singleton<UnityAnalyticsManager>
{
    #region Keys
    /// <summary>
    /// Event names as they appear in the collected data; the parameter keys inside each method form
    /// part of the same contract.
    /// </summary>
    private const string UNLOCK_PENGUIN_EVENT_NAME = "unlock_penguin";
    private const string UNLOCK_FLOATIE_EVENT_NAME = "unlock_floatie";
    private const string ARRIVE_PENGUIN_EVENT_NAME = "arrive_penguin";
    private const string BUY_PENGUIN_EVENT_NAME = "buy_penguin";
    private const string SELL_PENGUIN_EVENT_NAME = "sell_penguin";
    private const string ACCELERATE_BATCH_EVENT_NAME = "accelerate_batch";
    #endregion
    #region EVENTS
    public void UnlockPenguinEvent(int id, int order, int worldId)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "id",  id },
            { "order",  order},
            { "worldId",  worldId }
        };
        SendCustomEvent(UNLOCK_PENGUIN_EVENT_NAME, parameters);
    }

    /// <summary>
    /// The floatie is identified by its index under the key index, not by an id.
    /// </summary>
    public void UnlockFloatieEvent(int floatieIndex, int worldId)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "index", floatieIndex },
            { "worldId", worldId }
        };
        SendCustomEvent(UNLOCK_FLOATIE_EVENT_NAME, parameters);
    }

    public void ArrivePenguinEvent(int id, int order, int worldId, int maxUnlockedOrder)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "id",  id },
            { "order",  order},
            { "worldId",  worldId },
            { "max_unlocked_order", maxUnlockedOrder}
        };
        SendCustomEvent(ARRIVE_PENGUIN_EVENT_NAME, parameters);
    }

    /// <summary>
    /// currencyType.ToString() sends the enum member name, such as Coins or Diamonds, rather than
    /// its numeric value.
    /// </summary>
    public void BuyPenguinEvent(int id, int order, int worldId, GlobalData.CURRENCY_TYPE currencyType, int maxUnlockedOrder)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "id",  id },
            { "order",  order},
            { "worldId",  worldId },
            { "currency",  currencyType.ToString()},
            { "max_unlocked_order", maxUnlockedOrder}
        };
        SendCustomEvent(BUY_PENGUIN_EVENT_NAME, parameters);
    }

    public void SellPenguinEvent(int id, int order, int worldId, int maxUnlockedOrder)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "id",  id },
            { "order",  order},
            { "worldId",  worldId },
            { "max_unlocked_order", maxUnlockedOrder}
        };
        SendCustomEvent(SELL_PENGUIN_EVENT_NAME, parameters);
    }

    /// <summary>
    /// Reports the currency paid and how many seconds a batch was skipped, with no world id.
    /// </summary>
    public void AccelerateBatchEvent(GlobalData.CURRENCY_TYPE currencyType, int acceleratedSeconds)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "currency",  currencyType.ToString()},
            { "accelerated_seconds", acceleratedSeconds}
        };
        
        SendCustomEvent(ACCELERATE_BATCH_EVENT_NAME, parameters);
    }
    #endregion

    /// <summary>
    /// Overload for events without parameters; none of the event methods here call it.
    /// </summary>
    private void SendCustomEvent(string eventName)
    {
        Analytics.CustomEvent(eventName);
    }

    private void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
    {
        Analytics.CustomEvent(eventName, parameters);
    }
}
