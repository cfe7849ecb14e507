/*
 * In-app store pop-up. It forwards purchase buttons to PurchasesInAppManager, offers a gem-to-coin
 * conversion and plays particle feedback. Start subscribes to gem changes and completed purchases,
 * so the convert button's interactable state follows the balance while the screen is open, and
 * each completed purchase bursts particles over this pop-up. Every particle call here passes no
 * completion callback.
 */
using Stores;
using UnityEngine;
using UnityEngine.UI;

public class IAPPopUp : MenuScreen
{
    public Button buttonConvertGemsButton;

    #region OverrideMenu

    private void Start()
    {
        CurrencyManager.Instance.GemsChanged += OnGemsUpdate;

        PurchasesInAppManager.Instance.OnProductPurchased += OnPurchaseCompleted;
    }

    public override MenuScreenId ScreenId { get { return MenuScreenId.InAppStoreUI; } }

    public override void Show(float animationTime, TransitionAnimation animationType = TransitionAnimation.ScaleChange)
    {
        base.Show(animationTime, animationType);

        CheckConvertGemsButton();
    }

    #endregion

    public void CheckConvertGemsButton()
    {
        if (CurrencyManager.Instance.CanConvertGems)
        {
            buttonConvertGemsButton.interactable = true;
        }
        else
        {
            buttonConvertGemsButton.interactable = false;
        }
    }

    public void BuyProduct(int product)
    {
        // The int comes from the UI and is cast straight to StoreProduct, so it has to match the
        // enum's numeric values.
        PurchasesInAppManager.Instance.BuyProduct((StoreProduct) product);
    }

    public void BuySmallGemProduct()
    {
        PurchasesInAppManager.Instance.BuyProduct(StoreProduct.SmallGemProduct);
    }

    public void BuyMediumGemProduct()
    {
        PurchasesInAppManager.Instance.BuyProduct(StoreProduct.MediumGemProduct);
    }

    public void BuyLargeGemProduct()
    {
        PurchasesInAppManager.Instance.BuyProduct(StoreProduct.LargeGemProduct);
    }

    public void BuyGemBundle()
    {
        PurchasesInAppManager.Instance.BuyProduct(StoreProduct.GemsBundle);
    }

    public void TurnGemsIntoCoins()
    {
        // A fixed particle count, not tied to the converted amount. Particles spawn only when
        // ConvertGemsToCoins returns true.
        var amount = 10;
        if (CurrencyManager.Instance.ConvertGemsToCoins())
        {
            ParticleManager.instance.SpawnBunchOfParticles(amount, "coins_particle_ui", GetComponent<RectTransform>(), Vector3.zero, false, true, null, false);
        }
    }

    public void CloseIAPPopUp()
    {
        MenuController.instance.GoBack(0.3f);
    }

    /// <summary>
    /// Both arguments are ignored; any gem change rechecks the convert button.
    /// </summary>
    void OnGemsUpdate(int gems, int amount)
    {
        CheckConvertGemsButton();
    }

    void OnPurchaseCompleted(string productId, StoreProduct productType)
    {
        // Particle counts are 5, 10 and 15 for the small, medium and large products. The bundle
        // spawns 7 coin and then 7 gem particles, and any other product spawns 1 gem particle.
        var amount = 1;

        switch (productType)
        {
            case StoreProduct.SmallGemProduct:
                amount = 5;
                break;
            case StoreProduct.MediumGemProduct:
                amount = 10;
                break;
            case StoreProduct.LargeGemProduct:
                amount = 15;
                break;
            case StoreProduct.GemsBundle:
                amount = 7;
                ParticleManager.instance.SpawnBunchOfParticles(amount, "coins_particle_ui", GetComponent<RectTransform>(), Vector3.zero, false, true, null, false);
                break;
            default:
                break;
        }

        ParticleManager.instance.SpawnBunchOfParticles(amount, "gem_particle_ui", GetComponent<RectTransform>(), Vector3.zero, false, true, null, false);
    }
}
