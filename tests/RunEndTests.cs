/*
 * Covers what follows a crash: declining the revive, the high score and try-again screens, the
 * shop, menu and restart routes, Escape during play, and the revive offer in its accepted, lapsed
 * and ad-rejected forms. Crash starts a level-1 run and drives for the given time. CrashNow then
 * spawns a slow car ahead and waits for the caller's crash condition, returning the car it
 * spawned.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunEndTests
{
    /// <summary>
    /// Sets Level to 1 before each run and counts a crash as soon as causeOfDeath is non-empty,
    /// which happens before any revive choice is made.
    /// </summary>
    static EnemyCarScript Crash(HostDriver d, float drive)
    {
        PlayerPrefs.SetInt("Level", 1);
        d.Run().Drive(drive);
        return CrashNow(d, () => d.Car.causeOfDeath != "");
    }

    /// <summary>
    /// Runs into a crawling car ahead, or, where the car has stopped off the green lanes, waits
    /// for the crash car.
    /// </summary>
    static EnemyCarScript CrashNow(HostDriver d, System.Func<bool> crashed)
    {
        // The speed wait is not asserted, so a run that never reaches 20 km/h still goes on to the
        // crash.
        d.DriveUntil(() => d.Kmh > 20f, 5f);
        // The slow car is spawned only once instantPedal has cleared, and the wait for that allows
        // up to 10 s.
        Assert.True(d.Until(() => !d.Car.instantPedal, 10f));
        EnemyCarScript car = d.SlowCarAhead();
        Assert.True(d.Until(crashed, 8f));
        return car;
    }

    [Fact]
    public void J08_RunEnd()
    {
        HostDriver d = new HostDriver();
        Crash(d, 8f);
        // NoThanks declines the revive. The score is saved as HighScore at once, and the try-again
        // panel appears only after about another second.
        d.Do("click NoThanks", "wait 0.1");
        int score = ScoreScript.instance.displayScore;
        Assert.True(score > 0);
        Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
        Assert.Null(d.Text("TryAgainTitle"));
        d.Do("wait 1");
        Assert.Equal("TRY AGAIN", d.Text("TryAgainTitle"));
        Assert.Equal("Score: " + score, d.Text("LostScore"));
        Assert.Equal("Best: " + score, d.Text("LostBest"));
        Assert.Equal("NEW BEST!", d.Text("NewBest"));
        Assert.Null(d.Text("WinTitle"));
        // ToShop passes through default, which is active at 0.3 s, before reaching menuNew with
        // the garage open at 0.6 s.
        d.Do("click ToShop", "wait 0.3");
        Assert.Equal("default", Engine.ActiveScene);
        d.Do("wait 0.3");
        Assert.Equal("menuNew", Engine.ActiveScene);
        Assert.Equal("Hatchback", d.Text("CarName"));

        // A 1 s drive must score less than the earlier 8 s drive, so Best keeps the first score
        // and NEW BEST is not shown.
        Crash(d, 1f);
        d.Do("click NoThanks", "wait 1.1");
        Assert.Equal("Best: " + score, d.Text("LostBest"));
        Assert.Null(d.Text("NewBest"));
        d.Do("click ToMenu", "wait 0.6");
        Assert.Equal("menuNew", Engine.ActiveScene);
        Assert.Equal("PLAY", d.Text("PlayText"));
        Assert.Null(d.Text("CarName"));

        Crash(d, 1f);
        d.Do("click NoThanks", "wait 1.1", "click Restart", "wait 0.1");
        Assert.Equal("TAP TO PLAY", d.Text("TapToPlayText"));
        d.Do("click TapToPlay");
        d.Drive(1f);
        // Right after Escape the car is still past the start. After 0.5 s default has reloaded and
        // the car is back at x = 0.
        d.Do("press Escape", "wait 0.1", "release Escape");
        Assert.True(d.Car.transform.position.x < 0f);
        d.Do("wait 0.5");
        Assert.Equal("default", Engine.ActiveScene);
        Assert.Equal(0f, d.Car.transform.position.x);
        HostDriver.NoErrors();
    }

    [Fact]
    public void J09_Revive()
    {
        HostDriver d = new HostDriver();
        Crash(d, 2f);
        // A first crash pauses time (timeScale 0) and offers a revive instead of ending the game.
        // "No thanks" appears after 1.1 s with the revive fill between 0.2 and 0.3, and 5 s later
        // the offer lapses into game over.
        Assert.False(d.Car.gameOver);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("REVIVE", d.Text("ReviveText"));
        Assert.Null(d.Text("NoThanksText"));
        d.Do("wait 1.1");
        Assert.Equal("No thanks", d.Text("NoThanksText"));
        Assert.InRange(GameObject.Find("ReviveFill").GetComponent<Image>().fillAmount, 0.2f, 0.3f);
        d.Do("wait 5");
        Assert.True(d.Car.gameOver);
        Assert.Null(d.Text("ReviveText"));
        Assert.Equal("You had a crash.", d.Text("CauseOfDeath"));

        EnemyCarScript hit = Crash(d, 2f);
        // Reviving removes the car that was hit, restores a timeScale of 1, resets the bonus gate
        // streak from 2 to 0 and leaves the car below 5 km/h.
        ScoreScript.instance.bonusGateCount = 2;
        d.Do("click Revive", "wait 0.1");
        Assert.False(hit);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(d.Car.gameOver);
        Assert.Null(d.Text("ReviveText"));
        Assert.Equal(0, ScoreScript.instance.bonusGateCount);
        Assert.True(d.Kmh < 5f);
        d.Drive(2f);
        Assert.False(d.Car.gameOver);
        // A second crash in the same run ends the game directly, without a revive offer.
        CrashNow(d, () => d.Car.gameOver);
        Assert.Null(d.Text("ReviveText"));

        Crash(d, 2f);
        // A rejected reward event after Revive ends the game just as declining does.
        d.Do("click Revive", "send Singleton onAppLovinEventReceived REWARDREJECTED", "wait 1.1");
        Assert.True(d.Car.gameOver);
        Assert.Equal("You had a crash.", d.Text("CauseOfDeath"));
        HostDriver.NoErrors();
    }
}
