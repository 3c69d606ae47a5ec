using System;
using System.Linq;

using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

// One class: the engine stand-in is static, so these run one at a time.
public class GameTests
{
    private static void Load(params string[] level)
    {
        // Lets go of the keys of the test before.
        Program.Run("run 1");
        Program.Load(new[] { "block 0 -0.5 0 40 1 40", "player 0 0 0" }.Concat(level).ToArray());
    }

    private static Transform Player(params string[] runs)
    {
        foreach (string run in runs)
        {
            Program.Run(run);
        }

        return Object.FindObjectsOfType<PlayerMovement>()[0].transform;
    }

    private static Vector3 Velocity()
    {
        return Player().GetComponent<Rigidbody>().velocity;
    }

    private static float WaterHeight()
    {
        return SingletonBehaviour<Water>.Instance.transform.position.y;
    }

    private static string TimerText()
    {
        return SingletonBehaviour<LevelTimer>.Instance.GetComponent<TextMesh>().text;
    }

    [Fact]
    public void BlockSnapsScaleToWholeUnitsAndPositionToHalvesOnOddSizesOnly()
    {
        Program.Load(new[] { "block 1.2 0.9 0.3 2.6 1.2 2.4" });
        Transform block = Object.FindObjectsOfType<Block>()[0].transform;
        Assert.Equal(new Vector3(3f, 1f, 2f), block.localScale);
        Assert.Equal(new Vector3(1.5f, 0.5f, 0f), block.localPosition);
    }

    [Fact]
    public void TimeStringShowsMinutesSecondsAndThreeDigitMilliseconds()
    {
        Assert.Equal("00:00:00", LevelTimer.GetTimeString(0f));
        Assert.Equal("00:00:00", LevelTimer.GetTimeString(-1f));
        Assert.Equal("01:15:500", LevelTimer.GetTimeString(75.5f));
        Assert.Equal("01:15:050", LevelTimer.GetTimeString(75.05f));
    }

    [Fact]
    public void TimerCountsFramesAndKeepsItsTextOnceStopped()
    {
        Load();
        Program.Run("run 50");
        Assert.Matches("^00:0[01]:[0-9]{3}$", TimerText());
        SingletonBehaviour<LevelTimer>.Instance.Stop();
        string stopped = TimerText();
        Program.Run("run 10");
        Assert.Equal(stopped, TimerText());
    }

    [Fact]
    public void RunSpeedsUpToTopSpeedStopsWithNoKeyFollowsTheFacingAndHasLessControlInTheAir()
    {
        Load();
        Program.Run("run 10 Space");
        Program.Run("run 5 W Space");
        float inAir = Velocity().z;
        Program.Run("run 60");
        Program.Run("run 5 W");
        Assert.InRange(Velocity().z, inAir + 1f, 7f);
        Program.Run("run 30 W");
        Assert.Equal(new Vector3(0f, 0f, 8f), Velocity());
        Program.Run("run 20");
        Assert.Equal(Vector3.zero, Velocity());
        Program.Run("run 20 A D");
        Assert.Equal(Vector3.zero, Velocity());
        Player().rotation = Quaternion.Euler(0f, 90f, 0f);
        Program.Run("run 5 W");
        Assert.True(Velocity().x > 1f && Math.Abs(Velocity().z) < 0.001f);
    }

    [Fact]
    public void JumpGoesHigherWhenHeldLandsAndDoesNotRepeatInTheAir()
    {
        Func<string, float> peak = press =>
        {
            Load();
            Program.Run(press);
            float highest = Enumerable.Range(0, 100).Max(i => Player("run 1").position.y);
            Assert.Equal(0f, Player().position.y, 3);
            return highest;
        };
        float tap = peak("run 1 Space");
        Assert.True(tap > 0f && peak("run 20 Space") > tap + 1f);

        Load();
        Program.Run("run 15 Space");
        Program.Run("run 15");
        float falling = Velocity().y;
        Program.Run("run 3 Space");
        Assert.True(Velocity().y < falling);
    }

    [Fact]
    public void LedgeLiftsAJumpingPlayerOntoALowBlockButATallWallStopsIt()
    {
        Load("block 0 0.5 8 4 1 12");
        Assert.Equal(1f, Player("run 10 W", "run 7 W Space", "run 60 W").position.y, 3);

        Load("block 0 1 3.4 4 2 1");
        Assert.Equal(new Vector3(0f, 0f, 2.5f), Player("run 10 W", "run 7 W Space", "run 60 W").position);
    }

    [Fact]
    public void WallJumpThrowsThePlayerUpAndAwayFromTheWall()
    {
        Load("block 0 2 3 20 4 1");
        Program.Run("run 10 W");
        Program.Run("run 20 W Space");
        Program.Run("run 10 W");
        Assert.True(Player().position.y > 0.5f && Velocity().y < 0f);
        Program.Run("run 2 W Space");
        Assert.True(Velocity().y > 0f && Velocity().z < 0f);
    }

    [Fact]
    public void MouseLooksOnlyAfterAClickAndUntilEscapeWithPitchClamped()
    {
        Load();
        Transform camera = Object.FindObjectsOfType<MouseLook>()[0].transform;
        Assert.Equal(0f, Player("run 5 mouse 5 5").rotation.eulerAngles.y);
        Assert.Equal(10f, Player("run 1 click mouse 5 0").rotation.eulerAngles.y, 3);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Program.Run("run 60 mouse 0 5");
        Assert.Equal(270f, camera.rotation.eulerAngles.x, 1);
        float yaw = Player("run 1 esc").rotation.eulerAngles.y;
        Assert.Equal(yaw, Player("run 10 mouse 5 5").rotation.eulerAngles.y);
    }

    [Fact]
    public void RisingWaterReloadsTheLevelWhenItReachesThePlayer()
    {
        Load("water -2 5");
        float last = -3f;
        for (int i = 0; i < 100 && WaterHeight() > last; i++)
        {
            last = WaterHeight();
            Program.Run("run 1 W");
        }

        Assert.True(last > -0.1f);
        Assert.Equal(-2f, WaterHeight());
        Assert.Equal(Vector3.zero, Player().position);
        Assert.Equal("00:00:00", TimerText());
    }

    [Fact]
    public void GoalStopsTheWaterAndTheTimerAndIsGone()
    {
        Load("water -5 1", "goal 0 0.5 3");
        Program.Run("run 30 W");
        Assert.Empty(Object.FindObjectsOfType<Goal>());
        float height = WaterHeight();
        string time = TimerText();
        Program.Run("run 10");
        Assert.Equal(height, WaterHeight());
        Assert.Equal(time, TimerText());
    }
}
