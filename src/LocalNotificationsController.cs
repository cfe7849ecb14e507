/*
 * Schedules OS-level local notifications through the NativePlugins NotificationService when the
 * app goes to the background, and cancels them when it returns. On pause or quit,
 * SetUpLocalNotifications may queue up to three one-shot reminders: fisherman reward, batch
 * arrival and pingus left. Each is built by CreateNotification with a delay in seconds from now,
 * and each is scheduled only if the batch and fisherman controllers are in the right state. On
 * Start and on resume, all scheduled notifications are cancelled and delivered ones are cleared,
 * so reminders queued on pause are dropped once the player is back. Launch and receive events are
 * subscribed only while the component is enabled, and they are only logged.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class LocalNotificationsController : MonoBehaviour
{
   /// <summary>
   /// Assigned in Awake, so this refers to whichever controller awoke most recently.
   /// </summary>
   public static LocalNotificationsController instance;

   // PingupLeftNotificationSetUp
   public int pingusleftNotificationTime = 180;

   // Notification's IDs
   private string firstNotificationID = "";
   private string secondNotificationID = "";
   private string thirdNotificationID = "";
   private string fourthNotificationID = "";
   private string fifthNotificationID = "";
   private string lootboxNotificationID = "";
   private string testNotificationID = "";
   private string sixthNotificationID = "";
   private string seventhNotificationID = "";

   // Notification's time constants
   const int testTime = 30;
   /// <summary>
   /// These delays, like testTime, are in seconds.
   /// </summary>
   const int firstNotificationTime = 14400;        /* 4 hours */
   const int secondNotificationTime = 36000;       /* 10 hours */
   const int thirdNotificationTime = 86400;        /* 24 hours */
   const int fourthNotificationTime = 259200;      /* 72 hours */
   const int fifthNotificationTime = 604800;       /* 168 hours or 7 days */
   const int sixthNotificationTime = 1800;       /* 30 minutes */
   const int seventhNotificationTime = 3600;       /* 1 hour */

   #region Awake / Start / OnEnable / OnDiable

   private void Awake()
   {
      instance = this;
   }

   private void Start()
   {
      // Permissions are requested first. Then anything still scheduled from an earlier pause or
      // quit is cancelled, in case the app never received a resume.
      RequestPermissions();
      CancelLocalNotifications();
   }

   private void OnEnable()
   {
      NotificationService.DidLaunchWithLocalNotificationEvent += DidLaunchWithLocalNotificationEvent;
      NotificationService.DidReceiveLocalNotificationEvent += DidReceiveLocalNotificationEvent;
   }

   private void OnDisable()
   {
      NotificationService.DidLaunchWithLocalNotificationEvent -= DidLaunchWithLocalNotificationEvent;
      NotificationService.DidReceiveLocalNotificationEvent -= DidReceiveLocalNotificationEvent;
   }
   
   private void DidLaunchWithLocalNotificationEvent(CrossPlatformNotification _notification)
   {
      Debug.Log("*******DID LAUNCH WITH LOCAL NOTIFICATION EVENT: " + _notification.AlertBody);
   }

   private void DidReceiveLocalNotificationEvent(CrossPlatformNotification _notification)
   {
      Debug.Log("*******DID RECEIVE LOCAL NOTIFICATION EVENT: " + _notification.AlertBody);
   }
   #endregion


   #region Scheduling / Notification Envent Handlers

   // Creates a local notification for triggering after the given time
   private CrossPlatformNotification CreateNotification(long _fireAfterSec, eNotificationRepeatInterval _repeatInterval, string notificationDescription, int badgeCount)
   {
      Debug.Log(" ---- --- CreateNotification IN --- ----");

      CrossPlatformNotification.iOSSpecificProperties iOSProperties  = new CrossPlatformNotification.iOSSpecificProperties();
      iOSProperties.HasAction                                        = true;
      // The same badge count is set for both iOS and Android. Every caller here passes 1.
      iOSProperties.BadgeCount                                       = badgeCount;

      CrossPlatformNotification.AndroidSpecificProperties _androidProperties  = new CrossPlatformNotification.AndroidSpecificProperties();
      _androidProperties.ContentTitle                                         = "Pingo Park";
      _androidProperties.TickerText                                           = "Pingo Park";
      _androidProperties.BadgeCount                                           = badgeCount;

      CrossPlatformNotification _notification   = new CrossPlatformNotification();
      _notification.AlertBody                   = notificationDescription;
      // The fire time is the local clock plus the delay. For example, a delay of 3600 fires one
      // hour after this call.
      _notification.FireDate                    = System.DateTime.Now.AddSeconds(_fireAfterSec);
      // Every caller passes NONE, so each reminder fires once.
      _notification.RepeatInterval              = _repeatInterval;
      _notification.iOSProperties               = iOSProperties;
      _notification.AndroidProperties           = _androidProperties;
      
      Debug.Log(" ---- --- CreateNotification OUT --- ----");

      return _notification;
   }
   #endregion


   #region video architecture

   private void SetUpLocalNotifications()
   {
      Debug.Log(" ---- --- SetUpLocalNotifications A --- ----");

      // Each call checks its own condition and may schedule nothing. Because the calls are
      // independent of one another, their order does not matter.
      SetFishermanNotifications();
      SetMotorScooterNotification();
      SetPingusLeftNotification();
   }

   private void CancelLocalNotifications()
   {
      CancelNotifications();
   }

   public void SetMotorScooterNotification()
   {
      // The cast truncates the remaining spawn time to whole seconds. A remaining time under one
      // second becomes 0, and nothing is scheduled.
      int spawnTime = (int)BatchController.instance.CurrentSpawnTime;

      // This reminder needs an empty current batch, while SetPingusLeftNotification needs a
      // non-empty one. At most one of the two is scheduled on each pause.
      if (spawnTime > 0 && BatchController.instance.CurrentBatch.IsEmpty())
      {
         CrossPlatformNotification batchNotification = CreateNotification(spawnTime, eNotificationRepeatInterval.NONE, "Your batch has arrived!", 1);
         NPBinding.NotificationService.ScheduleLocalNotification(batchNotification);
      }
   }

   public void SetFishermanNotifications()
   {
      // The remaining time is truncated the same way, and only a positive wait schedules a
      // notification.
      int fishermanWaitingTime = (int)FishermanController.instance.FishermanInfoReward.remainingTime;

      if (fishermanWaitingTime > 0)
      {
         CrossPlatformNotification fishermanNotification = CreateNotification(fishermanWaitingTime, eNotificationRepeatInterval.NONE,"The fisherman has caught something!", 1);
         NPBinding.NotificationService.ScheduleLocalNotification(fishermanNotification);
      }
   }

   public void SetPingusLeftNotification()
   {
      if (!BatchController.instance.CurrentBatch.IsEmpty())
      {
         // The delay is the inspector value pingusleftNotificationTime. For example, 180 fires
         // three minutes after the pause.
         CrossPlatformNotification pingusLeftNotification = CreateNotification(pingusleftNotificationTime, eNotificationRepeatInterval.NONE, "You have pingus waiting to have fun!", 1);
         NPBinding.NotificationService.ScheduleLocalNotification(pingusLeftNotification);
      }
   }
   #endregion

   #region cancel notifications


   private void OnApplicationPause(bool isPaused)
   {
      // Going to the background schedules the reminders, and coming back cancels them.
      if (isPaused)
      {
         SetUpLocalNotifications();
      }
      else
      {
         CancelLocalNotifications();
      }
   }

   private void OnApplicationQuit()
   {
      // Quitting also schedules the reminders, so they are queued even when no pause came first.
      SetUpLocalNotifications();
   }

   #endregion

   #region requests

   public void RequestPermissions()
   {
      // The flags are combined bitwise, so a single registration asks for alerts, badges and
      // sounds.
      NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert |
                                                              NotificationType.Badge |
                                                              NotificationType.Sound);
   }

   public void CancelNotifications()
   {
      //Clears the notification bar of all the delivered notifications
      NPBinding.NotificationService.ClearNotifications();
      //Cancel all scheduled local notifications
      NPBinding.NotificationService.CancelAllLocalNotification();
   }

   #endregion

}
