/*
 * Builds the new-penguin pop-up from the highest unlocked penguin order. It loads that penguin's
 * sprite through Addressables, writes the name and description, and fills each slot with the
 * penguins of the same category: ones up to the current order are shown, and ones beyond it get
 * the unknown sprite. Sprites loaded on show are released once the hide animation finishes, the
 * main one here and the slot sprites through each NewPenguinUIObject.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.UI;

/// <summary>
/// Main class of the penguisn unlock UI
/// </summary> 
public class NewPinguUI : MenuScreen
{
    #region CONSTS

    private const string outAnimationKey = "Out_NewPingulingu";

    #endregion

    #region UNITY_EDITOR_VARIABLES

    public Image pinguImage;
    public Text pinguName;
    public Text pinguDescription;

    public List<NewPenguinUIObject> penguinObjects;
    public Animator newPinguAnimator;
    
    #endregion

    PingusManager pinguManager;

    PenguinSO currentPinguSO;
    List<PenguinSO> pingusInCurrentCategory;

    public override MenuScreenId ScreenId { get { return MenuScreenId.NewPenguin; } }
    
    #region PUBLIC_METHODS

    public override void Show(float animationTime, TransitionAnimation animationType = TransitionAnimation.ScaleChange)
    {
        base.Show(animationTime, animationType);

        // The manager is looked up on the first show and reused after that.
        if(pinguManager == null)
        {
            pinguManager = PingusManager.Instance;
        }

        //Get penguin who was unlocked
        currentPinguSO = pinguManager.GetPenguinDataByOrder( GameDataManager.Instance.GetWorldSavedData().PenguinsData.MaxUnlockedPenguinOrder);

        //Get penguins from that category
        pingusInCurrentCategory = pinguManager.GetPenguinListByCategory(currentPinguSO.category.categoryId);

        SetCurrentPinguAssets();
        SetRemainingPinguAssets();
    }

    protected override void HandleFinishHideAnimation()
    {
        // The Image is cleared before the asset is released so it no longer points at freed
        // memory. This runs only after the hide animation, so the sprite stays visible while the
        // screen closes.
        var spriteToRemove = pinguImage.sprite;
        pinguImage.sprite = null;

        Addressables.ReleaseAsset(spriteToRemove);

        for (int i = 0; i < penguinObjects.Count; i++)
        {
            penguinObjects[i].ReleaseMemory();
        }

        base.HandleFinishHideAnimation();
    }

    #endregion

    #region PRIVATE_METHODS

    private void SetCurrentPinguAssets()
    {
        // Loading is asynchronous: the name and description appear at once, and the image appears
        // when Completed fires.
        currentPinguSO.SpriteReference.LoadAsset<Sprite>().Completed += OnFinishLoadingSprite;
        pinguName.text = currentPinguSO.penguinName;
        pinguDescription.text = currentPinguSO.penguinDescription;
    }
    
    private void SetRemainingPinguAssets()
    {
        // Loops over the slots and reads pingusInCurrentCategory with the same index, so the
        // category needs at least as many penguins as slots. Example: current order 3 and category
        // orders 1 to 5 give slots 0 to 2 shown, slot 2 shining, and slots 3 and 4 unknown.
        for (var i = 0; i < penguinObjects.Count; i++)
        {
            // Get display penguins based on maximum penguin unlocked
            var pinguObjOrderSO = pingusInCurrentCategory[i].order <= currentPinguSO.order ? pingusInCurrentCategory[i] : null;

            var isPinguForShine = pingusInCurrentCategory[i].order == currentPinguSO.order; // Get the last unlocked penguin for shine

            // Set sprite for unlocked penguins (max order) and ? for remaining penguins
            penguinObjects[i].SetPinguAssets(pinguObjOrderSO, isPinguForShine);
        }
    }

    void OnFinishLoadingSprite(IAsyncOperation<Sprite> myLoadedSprite)
    {
        pinguImage.sprite = myLoadedSprite.Result;
    }

    #endregion

    public void PlayOutroAnimation()
    {
        newPinguAnimator.Play(outAnimationKey);
    }

    public void CloseWindow()
    {
        MenuController.instance.GoBack(0.3f);
    }
}
