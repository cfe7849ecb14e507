/*
 * One sub-mission row in the missions panel. It shows the description and icon, the progress or
 * claim state and the reward, and forwards a claim to MissionsManager by row index. SetData picks
 * one of three states: in progress, claimable or claimed. ClaimReward switches the row to the
 * claimed look right after asking the manager to claim.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMissionsUI : MonoBehaviour
{

    public Text descriptionText;
    public Text counterText;
    public Image rewardImage;
    public Text rewardAmountText;
    public Button claimButton;
    public Button claimBar;

    public Image missionImage;
    public Image missionImageOverlay;

    public Sprite inProgessButtonSprite;
    public Sprite inProgessButtonSprite2;
    public Sprite claimButtonSprite;
    public Sprite claimButtonSprite2;
    public Sprite completedButtonSprite;
    public Sprite completedButtonSprite2;
    public Sprite checkmarkImage;

    public Sprite collectPenguinMissionSprite;
    public Sprite mergePenguinsMissionSprite;
    public Sprite collectBatchMissionSprite;
    public Sprite collectFishermanMissionSprite;
    public Sprite collectSparkleMissionSprite;
    public Sprite accelerateBatchMissionSprite;
    public Sprite collectPuzzleMissionSprite;
    public Sprite collectToyMissionSprite;

    /// <summary>
    /// Position of this sub-mission in the current mission, set by SetData and sent back when
    /// claiming.
    /// </summary>
    int index;

    public void SetData(int _index, GlobalData.MissionsType missionType, int goal, int currentAmount, Sprite rewardSprite, int rewardAmount, bool isCompleted, bool hasBeenClaimed)
    {
        index = _index;
        SetMissionDescription(missionType, goal);


        // The amount gets an x prefix, so 5 becomes "x5".
        rewardAmountText.text = "x" + rewardAmount;
        rewardImage.sprite = rewardSprite;

        // If not claimed and not complete, the row shows a counter such as "3/10" and the button
        // is not interactable. If not claimed and complete, it shows "Claim!". If claimed, it
        // shows "Completed", a checkmark instead of the reward icon, and the overlay.
        if (!hasBeenClaimed)
        {
            claimButton.interactable = isCompleted;

            if (isCompleted)
            {
                claimButton.image.sprite = claimButtonSprite;
                claimBar.image.sprite = claimButtonSprite2;
                counterText.text = "Claim!";
                missionImageOverlay.enabled = false;
            }
            else
            {
                claimButton.image.sprite = inProgessButtonSprite;
                claimBar.image.sprite = inProgessButtonSprite2;
                missionImageOverlay.enabled = false;

                counterText.text = currentAmount + "/" + goal;
            }

            // Re-enabled because the claimed branch and ClaimReward hide the amount, and the same
            // row is refilled on every refresh.
            rewardImage.enabled = true;
            rewardAmountText.enabled = true;
        }
        else
        {
            // The reward image stays enabled here and shows the checkmark in place of the reward
            // sprite.
            rewardImage.sprite = checkmarkImage;

            claimButton.interactable = false;
            claimButton.image.sprite = completedButtonSprite;
            claimBar.image.sprite = completedButtonSprite2;

            counterText.text = "Completed";
            missionImageOverlay.enabled = true;

            rewardAmountText.enabled = false;
        }
    }

    public void ClaimReward()
    {
        // The row changes its own look right after the call, without waiting for new data. The
        // claim bar sprite and the mission overlay keep their old state until the next SetData.
        MissionsManager.instance.ClaimSubMissionReward(index);

        claimButton.interactable = false;
        claimButton.image.sprite = completedButtonSprite;

        counterText.text = "Completed";

        rewardImage.sprite = checkmarkImage;

        rewardAmountText.enabled = false;
    }

    void SetMissionDescription( GlobalData.MissionsType missionType, int goal)
    {
        // A mission type that matches no case leaves the description empty and keeps the previous
        // mission icon.
        string description = "";

        switch (missionType)
        {
            case GlobalData.MissionsType.AccelerateBatch:
                description = "Accelerate " + goal + " waterbikes";
                missionImage.sprite = accelerateBatchMissionSprite;
                break;
            case GlobalData.MissionsType.CollectBatch:
                description = "Recieve " + goal + " waterbikes";
                missionImage.sprite = collectBatchMissionSprite;
                break;
            case GlobalData.MissionsType.CollectFishermanGift:
                description = "Fish " + goal + " prizes";
                missionImage.sprite = collectFishermanMissionSprite;
                break;
            case GlobalData.MissionsType.CollectPenguins:
                description = "Collect " + goal + " penguins";
                missionImage.sprite = collectPenguinMissionSprite;
                break;
            case GlobalData.MissionsType.CollectPuzzlePiece:
                description = "Collect " + goal + " puzzle pieces";
                missionImage.sprite = collectPuzzleMissionSprite;
                break;
            case GlobalData.MissionsType.CollectSparkle:
                description = "Collect " + goal + " floating fishes";
                missionImage.sprite = collectSparkleMissionSprite;
                break;
            case GlobalData.MissionsType.CollectToy:
                description = "Collect " + goal + " toys";
                missionImage.sprite = collectToyMissionSprite;
                break;
            case GlobalData.MissionsType.MergePenguins:
                description = "Merge " + goal + " penguins";
                missionImage.sprite = mergePenguinsMissionSprite;
                break;
            default:
                break;
        }

        descriptionText.text = description;
    }
}
