using System;
using UnityEngine;

/// <summary>
/// The scooter that brings the batches; BatchController sends it in and out.
/// </summary>
public class MotorScooterController : MonoBehaviour
{
    public static MotorScooterController instance;

    public bool IsArrived;

    public event Action OnMotorScooterFinishArrive;
    public event Action OnMotorScooterFinishExit;

    void Awake()
    {
        instance = this;
    }

    public void Arrive()
    {
        IsArrived = true;
        OnMotorScooterFinishArrive?.Invoke();
    }

    public void Exit()
    {
        IsArrived = false;
        OnMotorScooterFinishExit?.Invoke();
    }
}
