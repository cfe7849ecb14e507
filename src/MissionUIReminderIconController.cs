/*
 * Shows or hides a reminder badge for one sub-mission, chosen by submissionIndex. The badge is
 * shown when MissionsManager reports its reward as claimable and a world is loaded. It refreshes
 * when a world finishes loading, on enable and disable, and every frame while checkUpdate is true.
 */
using UnityEngine;

public class MissionUIReminderIconController : MonoBehaviour
{
    public bool checkUpdate = true;
    
    public int submissionIndex;
    
    /// <summary>
    /// Mirrors the icon's active state so that SetActive is called only on a change. It starts
    /// true, so the first refresh hides the icon when the condition fails.
    /// </summary>
    private bool activedIcon = true;
    public GameObject notificationIcon;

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
            return MissionsManager.instance.CanClaimSubMissionReward(submissionIndex);
        }
    }

    void Update()
    {
        if (!checkUpdate)
            return;
        UpdateUI();
    }

    private void OnEnable()
    {
        UpdateUI();
    }

    private void OnDisable()
    {
        UpdateUI();
    }
    public void UpdateUI()
    {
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
}
