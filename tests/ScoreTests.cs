/*
 * Checks how score is earned and how level progress is shown. Queued score popups, bonus gate
 * streaks and misses, and meter score scaled by the level multiplier come first. Then the level
 * bar and the win sequence, and checkpoints with rank rewards. GateAhead moves the next unpassed
 * gate in front of the car, in its lane or one lane over. Popups reads the text of every live
 * score popup, so tests can look for "+1", "+9" or "MISSED".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests
{
    /// <summary>
    /// Moves the next gate still to be passed just ahead of the car, in its lane or beside it.
    /// </summary>
    static BonusGateScript GateAhead(HostDriver d, bool inLane)
    {
        // A gate qualifies only if it is still pickable and more than 10 units ahead. First throws
        // if no gate qualifies.
        BonusGateScript gate = Object.FindObjectsOfType<BonusGateScript>().First(g => g.pickable && g.transform.position.x < d.Car.transform.position.x - 10f);
        // The gate is put 8 units ahead, and the 3.5 z offset moves it into the next lane so that
        // the car misses it.
        gate.transform.position = d.Car.transform.position + new Vector3(-8f, 0f, inLane ? 0f : 3.5f);
        return gate;
    }

    /// <summary>
    /// Returns the TextMesh text of every ScoreTextScript object present at the moment of the call.
    /// </summary>
    static string[] Popups()
    {
        return Object.FindObjectsOfType<ScoreTextScript>().Select(t => t.GetComponent<TextMesh>().text).ToArray();
    }

    [Fact]
    public void J10_ScoreEvents()
    {
        HostDriver d = new HostDriver();
        PlayerPrefs.SetInt("Level", 2);
        d.Do("load default");
        // Two scores added in the same frame are shown one after the other: the first after 0.1 s
        // and the second after a further 1.1 s.
        ScoreScript.instance.AddScore("Near Miss", 10f);
        ScoreScript.instance.AddScore("Perfect Stop", 25f);
        d.Do("wait 0.1");
        Assert.Equal("Near Miss!\\n+10 score", d.Text("AddingScore"));
        d.Do("wait 1.1");
        Assert.Equal("Perfect Stop!\\n+25 score", d.Text("AddingScore"));
        d.Do("wait 1.1");
        d.Do("click TapToPlay");
        Assert.True(d.DriveUntil(() => d.Kmh > 20f && !d.Car.instantPedal, 8f));
        float score = ScoreScript.instance.score;
        // The first gate of a streak adds 1, turns instantPedal on and labels the next gate info
        // "2". instantPedal turns off again after 2.1 s.
        GateAhead(d, true);
        Assert.True(d.Until(() => ScoreScript.instance.bonusGateCount == 1, 3f));
        Assert.Equal(score + 1f, ScoreScript.instance.score);
        Assert.Contains("+1", Popups());
        Assert.True(d.Car.instantPedal);
        Assert.Equal("2", Object.FindObjectsOfType<BrankaInfoScript>().First(b => b.transform.position.x < d.Car.transform.position.x - 5f).GetComponent<TextMesh>().text);
        d.Do("wait 2.1");
        Assert.False(d.Car.instantPedal);
        GateAhead(d, true);
        Assert.True(d.Until(() => ScoreScript.instance.bonusGateCount == 2, 3f));
        GateAhead(d, true);
        Assert.True(d.Until(() => ScoreScript.instance.bonusGateCount == 3, 3f));
        // The third gate doubles the perfect multiplier and awards 9. The three gates add 1 + 3 +
        // 9 = 13 to the starting score, and 3 s later instantPedal is on again.
        Assert.Equal(2f, ScoreScript.instance.myPerfectMultiplier);
        Assert.Equal(score + 1f + 3f + 9f, ScoreScript.instance.score);
        Assert.Contains("+9", Popups());
        d.Do("wait 0.1");
        Assert.True(GameObject.Find("LevelBarParticles").activeSelf);
        d.Do("wait 3");
        Assert.True(d.Car.instantPedal);

        // Missing a gate after the streak shows MISSED and resets the count to 0 and the
        // multiplier to 1. instantPedal stays on for about a second, and the level bar particles
        // are removed.
        GateAhead(d, false);
        Assert.True(d.Until(() => Popups().Contains("MISSED"), 3f));
        Assert.Equal(0, ScoreScript.instance.bonusGateCount);
        Assert.Equal(1f, ScoreScript.instance.myPerfectMultiplier);
        Assert.True(d.Car.instantPedal);
        d.Do("wait 1");
        Assert.False(d.Car.instantPedal);
        Assert.Null(GameObject.Find("LevelBarParticles"));

        float events = ScoreScript.instance.score;
        // metersPassedScore is private and is read through reflection. The Score label shows the
        // event score plus the meter score, rounded to an int.
        System.Reflection.FieldInfo metersPassed = typeof(ScoreScript).GetField("metersPassedScore", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.Equal(Mathf.RoundToInt(events + (float)metersPassed.GetValue(ScoreScript.instance)).ToString(), d.Text("Score"));
        float meters = (float)metersPassed.GetValue(ScoreScript.instance), x = d.Car.transform.position.x;
        d.Do("wait 1");
        // Over one second the meter score grows by the distance covered along -x times the current
        // level's ScoreMultiplier, to within one decimal place.
        Assert.Equal((x - d.Car.transform.position.x) * LevelFillScript.instance.NowLevel().ScoreMultiplier, (float)metersPassed.GetValue(ScoreScript.instance) - meters, 1);
        HostDriver.NoErrors();
    }

    [Fact]
    public void AMissedGateBeforeAStreakOfThreeOnlyResetsIt()
    {
        HostDriver d = new HostDriver().Run();
        Assert.True(d.DriveUntil(() => d.Kmh > 20f && !d.Car.instantPedal, 8f));
        GateAhead(d, true);
        Assert.True(d.Until(() => ScoreScript.instance.bonusGateCount == 1, 3f));
        d.Do("wait 2.1");
        // A miss after a single gate resets the count to 0 but, unlike a miss after three gates,
        // leaves instantPedal off. The next gate again adds 1.
        GateAhead(d, false);
        Assert.True(d.Until(() => Popups().Contains("MISSED"), 3f));
        Assert.Equal(0, ScoreScript.instance.bonusGateCount);
        Assert.False(d.Car.instantPedal);
        float score = ScoreScript.instance.score;
        GateAhead(d, true);
        Assert.True(d.Until(() => ScoreScript.instance.bonusGateCount == 1, 3f));
        Assert.Equal(score + 1f, ScoreScript.instance.score);
    }

    [Fact]
    public void J11_LevelProgress()
    {
        HostDriver d = new HostDriver();
        PlayerPrefs.SetInt("Level", 1);
        d.Run();
        Image bar = GameObject.Find("LevelBar").GetComponent<Image>();
        d.Drive(5f);
        // The level bar fill is the distance over 300, so a car at x = -60 shows 0.2. The check is
        // to two decimals.
        Assert.Equal(-d.Car.transform.position.x / 300f, bar.fillAmount, 2);
        // Level 1 must end in a win. HighScore is saved, Level becomes 2, the camera stops
        // following and a level-2 achievement is logged.
        Assert.True(d.DriveUntil(() => d.Car.gameOver, 60f));
        Assert.True(d.Car.gameWon);
        Assert.Equal(ScoreScript.instance.displayScore, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.False(Camera.main.GetComponent<CameraMoveScript>().enabled);
        Assert.Contains("FB.LogAppEvent AchievedLevel  {Level=2}", Engine.Log);
        // The celebration is staged: CannonFire0 plays at once, CannonFire2 and Firework0 play
        // after 1 s, and the win texts appear after 2 s.
        Assert.True(GameObject.Find("CannonFire0").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(GameObject.Find("CannonFire2").GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(d.Text("WinTitle"));
        d.Do("wait 1");
        Assert.True(GameObject.Find("CannonFire2").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(GameObject.Find("Firework0").GetComponent<ParticleSystem>().isPlaying);
        d.Do("wait 1");
        Assert.Equal("LEVEL COMPLETE", d.Text("WinTitle"));
        Assert.Null(d.Text("TryAgainTitle"));
        Assert.Equal("Level complete!", d.Text("LostTitle"));
        Assert.Equal("Score: " + ScoreScript.instance.displayScore, d.Text("LostScore"));
        Assert.Equal("Best: " + ScoreScript.instance.displayScore, d.Text("LostBest"));
        HostDriver.NoErrors();
    }

    [Fact]
    public void J12_RanksAndCheckpoints()
    {
        HostDriver d = new HostDriver();
        PlayerPrefs.SetInt("Level", 1);
        d.Run();
        // Completing level 1 first reports the 300 m checkpoint, and 3 s later the rank unlock
        // message replaces it and then stays.
        Assert.True(d.DriveUntil(() => d.Car.gameOver, 60f));
        Assert.Equal("Checkpoint: 300 m", d.Text("CheckpointText"));
        Assert.Equal("checkpoint", d.Text("CheckpointPanel animator"));
        d.Do("wait 3");
        Assert.Equal("Rank 2 unlocked!", d.Text("CheckpointText"));
        d.Do("wait 3");
        Assert.Equal("Rank 2 unlocked!", d.Text("CheckpointText"));
        PlayerPrefs.SetInt("Level", 1);
        d.Run();
        // The next run reads the saved 300. The road shows a 400 m marker, and passing the first
        // checkpoint reports 600 m, which is saved once the menu loads.
        Assert.Equal(300f, PlayerPrefs.GetFloat("OverallMetersCheckpoint"));
        Assert.Contains("400 m", Object.FindObjectsOfType<TextMesh>().Select(t => t.text));
        Assert.True(d.DriveUntil(() => d.Car.lastCheckpoint > 0, 60f));
        Assert.Equal("Checkpoint: 600 m", d.Text("CheckpointText"));

        d.Do("load menuNew");
        Assert.Equal(600f, PlayerPrefs.GetFloat("OverallMetersCheckpoint"));
        PlayerPrefs.SetInt("Level", 1);
        // Saving 230 moves the marker to 330 m, the same +100 seen with 300 and 400.
        PlayerPrefs.SetFloat("OverallMetersCheckpoint", 230f);
        d.Run();
        Assert.Contains("330 m", Object.FindObjectsOfType<TextMesh>().Select(t => t.text));
        Assert.True(d.DriveUntil(() => d.Car.transform.position.x < -25f, 10f));
        d.Until(() => !d.Car.instantPedal, 10f);
        d.SlowCarAhead();
        // The run crashes before any checkpoint. Declining the revive shows the new rank with its
        // two rewards, and GetReward grants 5 gems and Level 2.
        Assert.True(d.Until(() => d.Car.causeOfDeath != "", 5f));
        d.Do("click NoThanks", "wait 0.1");
        Assert.Equal("You are now Learner!\\nNext rank at 600 meters!", d.Text("RankInfo"));
        Assert.Equal(new[] { "+ 5 Gems!", "Shield unlocked!" }, Object.FindObjectsOfType<Text>().Where(t => t.name == "RankReward(Clone)").Select(t => t.text));
        d.Do("click GetReward");
        Assert.Null(d.Text("RankInfo"));
        Assert.Equal(5, PlayerPrefs.GetInt("Gems"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        d.Do("load menuNew");
        // The saved checkpoint stays at the 230 written before the run.
        Assert.Equal(230f, PlayerPrefs.GetFloat("OverallMetersCheckpoint"));
        HostDriver.NoErrors();
    }
}
