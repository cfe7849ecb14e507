using UnityEngine;

/// <summary>
/// The party lasts from the seagull's arrival to its tap.
/// </summary>
public class SeagullPartyTrigger : MonoBehaviour
{
    public static SeagullPartyTrigger instance;

    public bool IsPartyActive { get; private set; }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SeagullController.instance.SeagullActivate += () => IsPartyActive = true;
        SeagullController.instance.SeagullReward += () => IsPartyActive = false;
    }
}
