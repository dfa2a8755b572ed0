/*
 * Drives a Scene with command lines and checks the status string each returns. xUnit builds a new
 * class instance per test, so each test gets a fresh Scene, whose constructor clears the shared
 * static state. Run returns the last line's status. Race spends eleven frames on the title, then
 * presses Return. Cross sends each checkpoint entry as its own frame.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests
{
    private readonly Scene mScene = new Scene();

    private string Run(params string[] lines)
    {
        string status = null;
        foreach (string line in lines)
        {
            status = mScene.Step(line);
        }
        return status;
    }

    private string Race(params string[] lines)
    {
        return Run(new[] { "wait 10", "Return" }.Concat(lines).ToArray());
    }

    private string Cross(params int[] checkpoints)
    {
        return Run(checkpoints.Select(checkpoint => "enter checkpoint" + checkpoint + " primary_body").ToArray());
    }

    private static bool EnginePlaying => GameObject.Find("engine").GetComponent<AudioSource>().isPlaying;

    [Theory]
    [InlineData("Return")]
    [InlineData("Throttle=1")]
    public void TitleStartsTheRaceAfterTenFrames(string input)
    {
        // "wait 8" runs frames 1 to 9, and the input falls on frame 10, still the title; the next
        // input, on frame 11, starts the race.
        Assert.StartsWith("title", Run("wait 8", input));
        Assert.StartsWith("race | Lap: 1 | Time: --:--", Run(input));
        Assert.True(EnginePlaying);
    }

    [Fact]
    public void EscapeOnTheTitleQuits()
    {
        Run("wait 10", "Escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void DrivingSetsWheelsAndEngine()
    {
        // On the title the wheels ignore input, but the axes persist, so after Race they drive the
        // wheels without being set again.
        Assert.Contains("motor 0 brake 0 steer 0 | pitch 1.00", Run("Throttle=1 Brake=0.5 Horizontal=-1"));
        Assert.Contains("motor 400 brake 100 steer -20 | pitch 1.00", Race());
        Assert.Contains("motor 250 brake 100 steer -18.5 | pitch 1.45", Run("speed=3"));
    }

    [Fact]
    public void EscapeInTheRaceShowsTheTitle()
    {
        string status = Race("enter checkpoint0 primary_body", "Escape");
        // Timing starts at checkpoint 0, and Escape comes one 0.02 s frame later; the status is
        // unchanged after six more frames, so the timer stops.
        Assert.StartsWith("title | Lap: 1 | Time: 00:00.020", status);
        Assert.Equal(status, Run("wait 5"));
        Assert.False(EnginePlaying);
    }

    [Fact]
    public void CheckpointsInOrderCountALap()
    {
        Assert.Contains("Time: 00:00.000", Race("enter checkpoint0 primary_body"));
        // Eight one-frame crossings after checkpoint 0 make a 0.16 s lap, shown as 00:00.159.
        Assert.Contains("Lap: 2 | Time: 00:00.000 | Best: 00:00.159 | Last: 00:00.159", Cross(1, 2, 3, 4, 5, 6, 7, 0));
        Run("wait 5");
        // Six waiting frames plus nine crossings give 0.3 s, shown as 00:00.299. Revisiting 2
        // still counts, but the next lap skips 3 and does not count.
        Assert.Contains("Lap: 3 | Time: 00:00.000 | Best: 00:00.159 | Last: 00:00.299", Cross(1, 2, 3, 2, 4, 5, 6, 7, 0));
        Assert.Contains("Lap: 3", Cross(1, 2, 4, 5, 6, 7, 0));
    }

    [Fact]
    public void EggBreaksOnTheGround()
    {
        Race("enter checkpoint0 primary_body");
        Assert.Contains("egg shown", Run("hit egg_mesh racecar"));
        Cross(1, 2, 3, 4, 5, 6, 7);
        string status = Run("hit egg_mesh ground");
        // Nine frames since checkpoint 0 (one hit on the car, seven crossings and the ground hit)
        // give 0.18 s, shown as 00:00.179.
        Assert.StartsWith("reset | Lap: 1 | Time: 00:00.179", status);
        Assert.Contains("egg hidden", status);
        Assert.Contains("fried eggs 1", Run("hit egg_mesh ground", "enter checkpoint0 primary_body"));
        Assert.StartsWith("reset | Lap: 1 | Time: 00:00.179 | Best: --:--", Run("wait 5"));
        Assert.Equal(0.0f, GameObject.scene.Last().transform.position.y);
    }

    [Fact]
    public void ResetPutsCarAndEggBack()
    {
        Race("enter checkpoint0 primary_body");
        Cross(1, 2, 3, 4, 5, 6, 7, 0);
        GameObject.Find("egg_mesh").transform.position = new Vector3(3.0f, 0.0f, 3.0f);
        string status = Run("speed=10 wait 10", "hit egg_mesh ground", "Reset");
        Assert.StartsWith("race | Lap: 1 | Time: --:-- | Best: 00:00.159 | Last: --:--", status);
        Assert.Contains("egg shown | camera (0.00, 5.50, -5.00)", status);
        Assert.Equal(1.5f, GameObject.Find("egg_mesh").transform.position.y);
    }

    [Fact]
    public void CameraFollowsFromBehindAndAbove()
    {
        Race("speed=10 wait 49");
        Vector3 car = GameObject.Find("racecar").transform.position;
        Vector3 camera = GameObject.Find("camera").transform.position;
        Assert.InRange(car.z - camera.z, 5.0f, 6.0f);
        Assert.Equal(car.y + 5.0f, camera.y, 3);
    }

    [Fact]
    public void PropUnlocksOnContact()
    {
        Assert.Contains("prop locked", Race());
        Assert.Contains("prop free", Run("hit prop racecar"));
    }

    [Theory]
    [InlineData(-1.0f, "--:--")]
    [InlineData(0.0625f, "00:00.062")]
    [InlineData(75.5f, "01:15.500")]
    [InlineData(607.0078125f, "10:07.007")]
    public void LapTimeText(float seconds, string text)
    {
        // Calls the private formatter directly: a negative time gives --:--, and the other cases
        // cover times under a second, over a minute and over ten minutes.
        MethodInfo format = typeof(Racecar).GetMethod("SecondsToDisplayString", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(text, format.Invoke(GameObject.Find("racecar").GetComponent<Racecar>(), new object[] { seconds }));
    }
}
