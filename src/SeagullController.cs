using System;
using UnityEngine;

/// <summary>
/// The seagull arrives and stays until the player taps it for its reward.
/// </summary>
public class SeagullController : MonoBehaviour
{
    public static SeagullController instance;

    private bool isActive;

    public event Action SeagullActivate;
    public event Action SeagullReward;

    void Awake()
    {
        instance = this;
    }

    public void ActivateSeagull()
    {
        if (isActive)
        {
            return;
        }

        isActive = true;
        SeagullActivate?.Invoke();
    }

    public void TapSeagull()
    {
        if (!isActive)
        {
            return;
        }

        isActive = false;
        SeagullReward?.Invoke();
    }
}
