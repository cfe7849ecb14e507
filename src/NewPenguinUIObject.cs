using DG.Tweening;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.UI;

/// <summary>
/// Individual UI object on the penguins unlock pop up
/// </summary> 
public class NewPenguinUIObject : MonoBehaviour {
    #region UNITY_EDITOR_VARIABLES

    public Image penguinImage;
    public Image shiningSprite;
    
    public Sprite unknowPinguSprite;

    #endregion

    /// <summary>
    /// Marks that the current sprite came from Addressables, so only loaded sprites are released,
    /// never the unknown placeholder.
    /// </summary>
    bool loadedPenguinSprite;
    
    /// <summary>
    /// Changes sprite and sprite shining
    /// </summary> 
    public void SetPinguAssets(PenguinSO pinguSO, bool isShining)
    {
        loadedPenguinSprite = false;
        //if the penguin is null we show the UnknowPingu image
        if (pinguSO == null)
        {
            penguinImage.sprite = unknowPinguSprite;
        }
        else
        {
            SetPinguSprite(pinguSO);
        }

        shiningSprite.enabled = isShining;

        if (isShining)
        {
            // Shining items spin a full turn every 4 seconds, forever, until the tween is killed.
            transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        }
    }

    private void OnDisable()
    {
        DOTween.Kill(transform);
    }

    void SetPinguSprite(PenguinSO pinguSO)
    {
        // Loaded asynchronously; the old sprite stays visible until loading finishes.
        pinguSO.SpriteReference.LoadAsset<Sprite>().Completed += OnFinishLoadingSprite;
    }

    void OnFinishLoadingSprite(IAsyncOperation<Sprite> myLoadedSprite)
    {
        penguinImage.sprite = myLoadedSprite.Result;
        loadedPenguinSprite = true;
    }

    /// <summary>
    /// This marks penguin sprite and and sprite shining for release memory. 
    /// Addressable sprite is release in the NewPenguinUI.cs
    /// </summary> 
    public void ReleaseMemory()
    {
        if (loadedPenguinSprite)
        {
            var spriteDelete = penguinImage.sprite;
            penguinImage.sprite = null;
            Addressables.ReleaseAsset(spriteDelete);
        }
        loadedPenguinSprite = false;
    }
}
