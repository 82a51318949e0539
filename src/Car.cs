using UnityEngine;

/// <summary>
/// Serializable so Unity can save these fields and show them in the Inspector when a Car is a field
/// or list entry of a component.
/// </summary>
[System.Serializable]
public class Car
{
    // Name of the car (name must match with the prefab mesh name)
    public string name;
    // Unlocks at this rank
    public int rankUnlock = 0;
    // Cost of unlocking the car
    public int carCost = 0;
    [Space]
    // Amount of battery charge
    public int[] battery;
    // Cost of upgrading level X rung to X + 1
    public int[] batteryCost;
    [Space]
    public int[] maxSpeed;
    // Cost of upgrading level X rung to X + 1
    public int[] maxSpeedCost;
    [Space]
    // Battery recuperation when using nitro.
    // Will be multiplied by 100 to give battery gain in %, so set 0.1f to recuperate 10% in 5 secs
    public float recuperation;
    /// <summary>
    /// One flat price, unlike the per-level cost arrays above.
    /// </summary>
    public int recuperationCost;
    [Space]
    // How fast does the player speeds up when using nitro. 1 is 100%
    public float insaneMode;
    public int insaneModeCost;
    [Space]
    // How many ticks the player has to wait before the player is allowed to change lines again
    public int lineChangeSpeed;
}
