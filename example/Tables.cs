/*
 * Returns the game's data tables: cars, powerup stats, level difficulty steps and ranks. Each call
 * builds new objects, so a caller can change what it gets without affecting later calls. Within
 * each car and each powerup, arrays that share an index describe the same upgrade level.
 */
using System.Collections.Generic;

/// <summary>
/// The game's tables (cars, powerups, levels, ranks), kept once and used by every scene.
/// </summary>
public static class Tables
{
    public static List<Car> Cars()
    {
        // Three cars, with unlock rank and price rising from 0 to 4 and from 0 to 2000. Each
        // battery and maxSpeed array has four levels whose first cost is 0; for example, the
        // Hatchback's battery goes 30, 40, 50, 60 for 0, 100, 200, 300.
        return new List<Car>
        {
            new Car { name = "Hatchback", rankUnlock = 0, carCost = 0, battery = new[] { 30, 40, 50, 60 }, batteryCost = new[] { 0, 100, 200, 300 }, maxSpeed = new[] { 70, 80, 90, 100 }, maxSpeedCost = new[] { 0, 150, 300, 450 }, recuperation = 2f, recuperationCost = 150, insaneMode = 0.5f, insaneModeCost = 200, lineChangeSpeed = 5 },
            new Car { name = "Sedan", rankUnlock = 2, carCost = 500, battery = new[] { 45, 55, 65, 75 }, batteryCost = new[] { 0, 150, 250, 350 }, maxSpeed = new[] { 85, 95, 105, 115 }, maxSpeedCost = new[] { 0, 200, 350, 500 }, recuperation = 3f, recuperationCost = 250, insaneMode = 0.4f, insaneModeCost = 300, lineChangeSpeed = 6 },
            new Car { name = "Roadster", rankUnlock = 4, carCost = 2000, battery = new[] { 60, 70, 80, 90 }, batteryCost = new[] { 0, 200, 300, 400 }, maxSpeed = new[] { 100, 110, 120, 130 }, maxSpeedCost = new[] { 0, 250, 400, 600 }, recuperation = 4f, recuperationCost = 400, insaneMode = 0.3f, insaneModeCost = 500, lineChangeSpeed = 7 },
        };
    }

    public static void Powerups(ShopPowerupScript shop)
    {
        GreenLine greenLine = shop.greenLine;
        greenLine.DisplayName = "Green Line";
        greenLine.Description = "Charges the battery while you hold its speed.";
        // Green Line has four levels, while each of the other powerups here has three. The level
        // at index 0 costs nothing in both soft and premium price.
        greenLine.rankUnlocks = new[] { 0, 2, 3, 4 };
        greenLine.priceSoft = new[] { 0, 100, 200, 400 };
        greenLine.pricePremium = new[] { 0, 1, 2, 4 };
        greenLine.startingSpeed = new[] { 20f, 20f, 20f, 20f };
        greenLine.endingSpeed = new[] { 100f, 110f, 120f, 130f };
        greenLine.chargePower = new[] { 50f, 60f, 70f, 80f };
        greenLine.length = new[] { 20f, 25f, 30f, 35f };

        Magnet magnet = shop.magnet;
        magnet.DisplayName = "Magnet";
        magnet.Description = "Pulls in the coins near the car.";
        magnet.rankUnlocks = new[] { 4, 5, 6 };
        magnet.priceSoft = new[] { 0, 150, 300 };
        magnet.pricePremium = new[] { 0, 2, 3 };
        magnet.durationSec = new[] { 6f, 8f, 10f };
        magnet.distanceLines = new[] { 1f, 1.5f, 2f };

        Shield shield = shop.shield;
        shield.DisplayName = "Shield";
        shield.Description = "Throws aside the cars that touch it.";
        shield.rankUnlocks = new[] { 2, 3, 4 };
        shield.priceSoft = new[] { 0, 120, 250 };
        shield.pricePremium = new[] { 0, 1, 2 };
        shield.durationSec = new[] { 5f, 7f, 9f };
        shield.shieldPower = new[] { 50f, 75f, 100f };

        Battery battery = shop.battery;
        battery.DisplayName = "Battery";
        battery.Description = "No energy is spent while it lasts.";
        battery.rankUnlocks = new[] { 3, 4, 5 };
        battery.priceSoft = new[] { 0, 100, 200 };
        battery.pricePremium = new[] { 0, 1, 2 };
        battery.durationSec = new[] { 5f, 7f, 9f };

        GreenLights greenLights = shop.greenLights;
        greenLights.DisplayName = "Green Lights";
        greenLights.Description = "Crossroads hold green for you.";
        greenLights.rankUnlocks = new[] { 5, 6, 7 };
        greenLights.priceSoft = new[] { 0, 200, 400 };
        greenLights.pricePremium = new[] { 0, 2, 4 };
        greenLights.durationSec = new[] { 6f, 8f, 10f };
        greenLights.carSiren = new[] { false, false, true };
    }

    public static List<LevelStats> Levels()
    {
        List<LevelStats> levels = new List<LevelStats>();
        // The loop length comes from scoreMultipliers, so each of the other arrays must be at
        // least as long or the loop throws IndexOutOfRangeException.
        float[] scoreMultipliers = { 1f, 1f, 1.5f, 2f, 2.5f };
        // Level 0 has an enemy count multiplier of 0, so SpawnEnemiesOnRoadScript rounds every
        // block's count to zero there. Level 4 doubles the count.
        float[] enemyCounts = { 0f, 1f, 1f, 1f, 2f };
        float[] enemySpeeds = { 1f, 1f, 1.1f, 1.2f, 1.3f };
        float[] undestroyable = { 0f, 0f, 0.1f, 0.2f, 0.3f };
        for (int i = 0; i < scoreMultipliers.Length; i++)
        {
            // Every level has the same distance of 300; only the multipliers and the undestroyable
            // share change.
            levels.Add(new LevelStats { LevelDistance = 300f, ScoreMultiplier = scoreMultipliers[i], EnemyCountMultiplier = enemyCounts[i], EnemySpeedMultiplier = enemySpeeds[i], UndestroyableEnemyPercent = undestroyable[i] });
        }
        return levels;
    }

    public static List<Level> Ranks()
    {
        // Four ranks with rising Meters thresholds, from 250 up to 2500. Each rank has at least
        // one reward. Legend's Unlocks list is empty rather than null.
        return new List<Level>
        {
            new Level { Name = "Learner", Meters = 250, Rewards = new List<Reward> { new Reward { Name = "Gems", Amount = 5 } }, Unlocks = new List<Unlock> { new Unlock { Text = "Shield" } } },
            new Level { Name = "Driver", Meters = 600, Rewards = new List<Reward> { new Reward { Name = "Gems", Amount = 10 }, new Reward { Name = "Coins", Amount = 100 } }, Unlocks = new List<Unlock> { new Unlock { Text = "Battery" } } },
            new Level { Name = "Racer", Meters = 1200, Rewards = new List<Reward> { new Reward { Name = "Gems", Amount = 20 } }, Unlocks = new List<Unlock> { new Unlock { Text = "Magnet" } } },
            new Level { Name = "Legend", Meters = 2500, Rewards = new List<Reward> { new Reward { Name = "Gems", Amount = 50 } }, Unlocks = new List<Unlock>() },
        };
    }
}
