/*
 * Holds the reward shown on the discovery pop-up and pays it out when the pop-up closes.
 * ShowDiscoveryScreen stores the type and amount, resets the multiplier and opens DiscoveryUI as a
 * sub-screen. DuplicateReward sets the multiplier to 2 and starts the UI's exit animation, and
 * DiscoveryUI calls GiveReward when it closes. Start must run before any other call, because it
 * sets the static instance and looks up the screen.
 */
using UnityEngine;

public class DiscoveryController : MonoBehaviour
{

    public static DiscoveryController instance;

    GlobalData.RewardsType rewardType;
    int rewardAmount;

    DiscoveryUI discoveryUI;

    /// <summary>
    /// Multiplies coin and gem payouts. It is reset to 1 on every show so that a doubled reward
    /// does not carry over to the next one.
    /// </summary>
    int currentRewardMultiplier = 1;

	void Start ()
    {
        instance = this;

        discoveryUI = MenuController.instance.GetScreenById(MenuScreenId.DiscoveryRewardUI) as DiscoveryUI;
    }

    public void ShowDiscoveryScreen( GlobalData.RewardsType _rewardType, int amount, bool isFromBottle)
    {
        currentRewardMultiplier = 1;
        rewardType = _rewardType;
        rewardAmount = amount;

        discoveryUI.SetData( rewardType, rewardAmount, isFromBottle);
        MenuController.instance.ShowSubScreen(discoveryUI, 0.3f, false, MenuScreen.TransitionAnimation.FromBottomPosition);
    }

    public void TryDuplicateReward()
    {
        AdsController.Instance.DuplicateRewardAD();
    }

    public void DuplicateReward()
    {
        currentRewardMultiplier = 2;
        discoveryUI.GiveReward();
    }

    public void GiveReward()
    {
        switch (rewardType)
        {
            case GlobalData.RewardsType.Coins:

                // Coins are added in the particle callback rather than at once; for example, 50
                // coins after a duplicate adds 100. Coins always spawn 10 particles.
                ParticleManager.instance.SpawnBunchOfParticles(10, "coins_particle_ui", null, Vector3.zero, false, true, 
                    () => { CurrencyManager.Instance.AddCoins(rewardAmount * currentRewardMultiplier); }, false);

                break;
            case GlobalData.RewardsType.Gems:

                // Gems spawn one particle per gem, not per awarded gem, so the doubling does not
                // change the particle count.
                ParticleManager.instance.SpawnBunchOfParticles(rewardAmount, "gem_particle_ui", null, Vector3.zero, false, true,
                    () => { CurrencyManager.Instance.AddGems(rewardAmount * currentRewardMultiplier); }, false);
                break;
            case GlobalData.RewardsType.PuzzlePiece:

                // Puzzle pieces and collectibles ignore rewardAmount and the multiplier: one
                // particle and one random unlock.
                ParticleManager.instance.SpawnBunchOfParticles(1, "puzzle_piece_particle_ui", null, Vector3.zero, false, true,
                               PuzzleController.instance.SetRandomPiecePendingByUnlockedCategories, false);

                break;
            case GlobalData.RewardsType.Collectible:


                ParticleManager.instance.SpawnBunchOfParticles(1, "toy_particle_ui", null, Vector3.zero, false, true,
                               CollectiblesController.Instance.UnlockRandomCollectible, false);

                break;
        }
    }
}
