/*
 * Initializes each upgrade at Start, then ticks them all in one-second steps built from frame
 * time.
 */
using UnityEngine;

public class UpgradesController : Singleton<UpgradesController>
{
    public UpgradeBase[] upgradeList;

    private float accumulatedTime = 0;
    private const int UPDATE_SECONDS = 1;

    void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        foreach(var u in upgradeList)
        {
            u.Init();
        }
    }

    void Update()
    {
        accumulatedTime += Time.deltaTime;
        if (accumulatedTime >= UPDATE_SECONDS)
        {
            // Subtracting instead of resetting keeps the leftover fraction; a 2.5 s frame ticks
            // once, leaving 1.5 s for the next frame.
            accumulatedTime -= UPDATE_SECONDS;

            foreach (var u in upgradeList)
            {
                u.ElapseSeconds(UPDATE_SECONDS);
            }
        }
    }
}
