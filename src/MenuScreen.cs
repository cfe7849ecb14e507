using DG.Tweening;
using UnityEngine;

/// <summary>
/// A screen of the menu system: Show activates it and tweens it in, Hide tweens it out and then
/// deactivates it.
/// </summary>
public abstract class MenuScreen : MonoBehaviour
{
    public enum TransitionAnimation { ScaleChange, FromBottomPosition }

    private const float BottomOffset = 1000f;

    public abstract MenuScreenId ScreenId { get; }

    public virtual void Show(float animationTime, TransitionAnimation animationType = TransitionAnimation.ScaleChange)
    {
        transform.DOKill();
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;

        if (animationType == TransitionAnimation.FromBottomPosition)
        {
            // Rises from below to its resting place at the parent's position.
            var restPosition = transform.position;
            transform.localScale = Vector3.one;
            transform.position = restPosition - new Vector3(0, BottomOffset, 0);
            transform.DOMove(restPosition, animationTime).SetEase(Ease.OutCubic);
        }
        else
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, animationTime).SetEase(Ease.OutBack);
        }
    }

    public virtual void Hide(float animationTime)
    {
        transform.DOKill();
        transform.DOScale(Vector3.zero, animationTime).SetEase(Ease.InBack).OnComplete(HandleFinishHideAnimation);
    }

    protected virtual void HandleFinishHideAnimation()
    {
        gameObject.SetActive(false);
    }
}
