/*
 * Missions panel showing the main mission's countdown, reward and progress, one row per
 * sub-mission, and the claim button. Subscribing to MissionsManager events is put off until the
 * first Show, because missionManager is null until then. After that, the timer and mission-updated
 * events keep the panel current. All data is filled in before base.Show, so the screen opens with
 * current values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionsUI : MenuScreen
{
    public Text remainingTimeText;
    public Text subMissionsCounterText;
    public Image rewardImage;
    public Text rewardAmountText;
    public GameObject claimRewardButton;
    public GameObject disabledClaimButton;

    public Sprite coinSprite;
    public Sprite gemSprite;
    public Sprite puzzleSprite;
    

    /// <summary>
    /// Rows are indexed in step with CurrentMission.subMissions, so there must be at least as many
    /// rows as sub-missions.
    /// </summary>
    public List<SubMissionsUI> subMissionsUI;

    private MissionsManager missionManager;
    TimeSpan timeSpan;

    void SetEvents()
    {
        missionManager = MissionsManager.instance;
        missionManager.MissionTimerUpdate += OnMissionTimeUpdate;
        missionManager.MissionUpdated += OnMissionUpdated;
    }
    
    public override void Show(float animationTime, TransitionAnimation animationType = TransitionAnimation.ScaleChange)
    {
        // Subscribes only once, because every later Show finds missionManager already set.
        if (missionManager == null)
            SetEvents();

        timeSpan = TimeSpan.FromSeconds(missionManager.GetMissionRemainingTime);

        // Same hour split as elsewhere: 3600 s or more shows HH:MM:SS, for example 4000 s gives
        // 01:06:40, while less shows MM:SS.
        if (missionManager.GetMissionRemainingTime >= 3600f)
        {
            remainingTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            remainingTimeText.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }

        SetRewardData();

        SetSubMissionData();

        SetClaimButtonState();

        base.Show(animationTime, animationType);
    }

    void OnMissionTimeUpdate(int time)
    {
        timeSpan = TimeSpan.FromSeconds(time);

        // The format is chosen from the manager's remaining time, while the digits come from the
        // time argument.
        if (missionManager.GetMissionRemainingTime >= 3600f)
        {
            remainingTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            remainingTimeText.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }
    }

    void SetRewardData()
    {
        // Collectible and any other type keep whatever sprite was there before.
        switch (missionManager.CurrentMission.rewardType)
        {
            case GlobalData.RewardsType.Coins:
                rewardImage.sprite = coinSprite;
                break;
            case GlobalData.RewardsType.Gems:
                rewardImage.sprite = gemSprite;                
                break;
            case GlobalData.RewardsType.PuzzlePiece:
                rewardImage.sprite = puzzleSprite;
                break;
            default:
                break;
        }

        rewardAmountText.text = missionManager.CurrentMission.rewardAmount.ToString();

        subMissionsCounterText.text = missionManager.CurrentMission.GetCompletedMissionsAmount() + "/" + missionManager.CurrentMission.subMissions.Count;
    }

    void SetSubMissionData()
    {
        for (int i = 0; i < missionManager.CurrentMission.subMissions.Count; i++)
        {
            var data = missionManager.CurrentMission.subMissions[i];

            // Each row gets its index so that its claim button can tell the manager which
            // sub-mission to claim.
            subMissionsUI[i].SetData(i, data.missionType, data.goalAmount, data.CurrentAmount(), GetRewardImage(data.rewardType), data.rewardAmount, data.IsSubMissionDone(), data.HasClaimedReward());
        }
    }

    Sprite GetRewardImage(GlobalData.RewardsType rewardType)
    {
        switch (rewardType)
        {
            case GlobalData.RewardsType.Coins:
                return coinSprite;

            case GlobalData.RewardsType.Gems:
                return gemSprite;
                
            case GlobalData.RewardsType.PuzzlePiece:
                return puzzleSprite;
                
            default:
                // Types that match no case fall back to the coin sprite.
                return coinSprite;
        }
    }

    void OnMissionUpdated()
    {
        SetClaimButtonState();
        SetRewardData();
        SetSubMissionData();

        subMissionsCounterText.text = missionManager.CurrentMission.GetCompletedMissionsAmount() + "/" + missionManager.CurrentMission.subMissions.Count;
    }

    void SetClaimButtonState()
    {
        // Claiming is possible only when every sub-mission is finished and the main reward has not
        // been claimed yet; otherwise the disabled button is shown.
        if (missionManager.CurrentMission.HasFinishedAllSubMissions() && !missionManager.CurrentMission.hasClaimedReward)
        {
            claimRewardButton.SetActive(true);
            disabledClaimButton.SetActive(false);
        }
        else
        {
            claimRewardButton.SetActive(false);
            disabledClaimButton.SetActive(true);
        }
    }

    public void ClaimReward()
    {

        missionManager.ClaimMainMissionReward();
    }

    public override MenuScreenId ScreenId
    {
        get { return MenuScreenId.MissionsUI; }
    }
}
