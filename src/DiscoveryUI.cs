/*
 * Discovery reward pop-up. It fills in the reward icon, an amount label and a source image (bottle
 * or mission), and offers the duplicate button only for coins and gems. GiveReward plays the "out"
 * animation. CloseDiscoveryUI pays out through DiscoveryController and then pops the screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DiscoveryUI : MenuScreen
{
    public override MenuScreenId ScreenId { get { return MenuScreenId.DiscoveryRewardUI; } }

    public Image rewardImage;
    public Image discoveryTypeImage;
    public Text rewardAmountText;

    public GameObject duplicateButton;

    public Animator discoveryAnimator;

    public Sprite coinSprite;
    public Sprite gemSprite;
    public Sprite puzzlePieceSprite;
    public Sprite collectibleSprite;

    public Sprite bottleSprite;
    public Sprite missionSprite;

    private const string outAnimationKey = "out";

    public override void Show(float animationTime, TransitionAnimation animationType)
    {
        base.Show(animationTime, animationType);
    }

    public void SetData(GlobalData.RewardsType rewardType, int amount, bool isFromBottle)
    {

        // The label uses the enum name as it is, so 25 of Coins reads "25 Coins".
        rewardAmountText.text = amount + " " + rewardType.ToString();

        switch (rewardType)
        {
            case GlobalData.RewardsType.Coins:
                rewardImage.sprite = coinSprite;
                break;
            case GlobalData.RewardsType.Gems:
                rewardImage.sprite = gemSprite;
                break;
            case GlobalData.RewardsType.PuzzlePiece:
                rewardImage.sprite = puzzlePieceSprite;
                break;
            case GlobalData.RewardsType.Collectible:
                rewardImage.sprite = collectibleSprite;
                break;
        }

        // The bottle sprite is used for rewards from bottles; every other reward shows the mission
        // sprite.
        discoveryTypeImage.sprite = isFromBottle ? bottleSprite : missionSprite;

        // Only currency rewards offer doubling, which matches DiscoveryController, where the
        // multiplier affects only coins and gems.
        if(rewardType == GlobalData.RewardsType.Gems || rewardType == GlobalData.RewardsType.Coins)
        {
            duplicateButton.SetActive(true);
        }
        else
        {
            duplicateButton.SetActive(false);
        }
    }

    public void GiveReward()
    {
        discoveryAnimator.Play(outAnimationKey);
    }

    public void CloseDiscoveryUI()
    {
        // The reward is paid out before the screen is popped.
        DiscoveryController.instance.GiveReward();
        MenuController.instance.GoBack(0.3f);
    }

    public void TryDuplicateReward()
    {
        DiscoveryController.instance.TryDuplicateReward();
    }
}
