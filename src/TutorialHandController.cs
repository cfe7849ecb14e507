/*
 * Shows or hides a hand pointer to match a condition checker; it starts hidden and updates only
 * when the checker announces a change.
 */
using UnityEngine;

public class TutorialHandController : MonoBehaviour
{
    public TutorialConditionChecker conditionChecker;
    public GameObject handTutorial;

    public void UpdateHandTutorial(){
        handTutorial.SetActive(conditionChecker.IsEnabledByCondition);
    }

    void Awake()
    {
        handTutorial.SetActive(false);
        conditionChecker.OnConditionChanged += UpdateHandTutorial;
    }
}
