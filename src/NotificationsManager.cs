/*
 * Keeps a list of callbacks for each game event and calls them all, in the order they were added,
 * when a notification is posted for that event. Adding the same callback twice makes it run twice
 * per post.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Passes a posted notification to the listeners added for its event.
/// </summary>
public class NotificationsManager : Singleton<NotificationsManager>
{
    private readonly Dictionary<GlobalData.GAME_EVENTS, List<Action<GlobalData.Notification>>> listeners =
        new Dictionary<GlobalData.GAME_EVENTS, List<Action<GlobalData.Notification>>>();

    public void AddListener(GlobalData.GAME_EVENTS gameEvent, Action<GlobalData.Notification> listener)
    {
        if (!listeners.ContainsKey(gameEvent))
        {
            listeners[gameEvent] = new List<Action<GlobalData.Notification>>();
        }
        listeners[gameEvent].Add(listener);
    }

    public void PostNotification(GlobalData.Notification notification, GlobalData.GAME_EVENTS gameEvent)
    {
        if (listeners.TryGetValue(gameEvent, out var eventListeners))
        {
            // An event that has no listeners is ignored.
            eventListeners.ForEach(listener => listener(notification));
        }
    }
}
