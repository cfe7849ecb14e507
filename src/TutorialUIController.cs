/*
 * Shows or hides a tutorial button to follow a condition checker's flag, updating only when the
 * checker announces a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUIController : MonoBehaviour
{
    public TutorialConditionChecker conditionChecker;
    public Button uiButton;

    public void UpdateHandTutorial(){
        uiButton.gameObject.SetActive(conditionChecker.IsEnabledByCondition);
    }

    void Awake()
    {
        conditionChecker.OnConditionChanged += UpdateHandTutorial;
    }
}
