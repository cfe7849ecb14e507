using System;
using UnityEngine;

/// <summary>
/// The roulette: the first spin is free, and each reset announces the roulette again.
/// </summary>
public class RouletteManager : MonoBehaviour
{
    public static RouletteManager instance;

    private bool hasSpunFirstRoulette;

    public event Action RouletteReset;

    void Awake()
    {
        instance = this;
    }

    public bool HasSpunFirstRoulette()
    {
        return hasSpunFirstRoulette;
    }

    public void Spin()
    {
        hasSpunFirstRoulette = true;
    }

    public void ResetRoulette()
    {
        RouletteReset?.Invoke();
    }
}
