/*
 * Pop-up announcing a new floatie: the caller sets its sprite, PlayOutAnimation plays the exit
 * animation on the animator, and the OK button pops the screen off the menu stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewFloatieUI : MenuScreen
{
    #region SERIALIZED_FIELDS

    public Animator newFlotiAnimator;

    [SerializeField]
    private Image flotiImage;

    #endregion
    
    #region CONSTS

    private const string OutAnimationKey = "Out_NewFloti";

    #endregion

    #region PUBLIC_METHODS

    public void SetFloatieSprite(Sprite floti)
    {
        flotiImage.sprite = floti;
    }

    #endregion

    public override MenuScreenId ScreenId
    {
        get { return MenuScreenId.NewFloatieUI; }
    }

    public void PlayOutAnimation()
    {
        newFlotiAnimator.Play(OutAnimationKey);
    }

    public void OnOkButtonClick()
    {
        MenuController.instance.GoBack(0.3f);
    }
}
