/*
 * Runs the game scripts through Program's steps and checks the scene, time scale, shown panels,
 * positions and console output they leave. Every test drives the same static engine, so parallel
 * runs are turned off and the constructor resets what a run leaves behind, while Main reloads the
 * scene from scratch. Console output is captured for each test to check logs, links and ads.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter console = new();

    public GameTests()
    {
        Console.SetOut(console);
        Advertisement.isSupported = true;
        // Stays set after a lost run, as it is static.
        PlayerScript.lose = false;
    }

    static string Scene => SceneManager.GetActiveScene().name;
    static GameObject Player => Engine.Objects.First(o => o.tag == "Player");
    static GameObject[] FallingCars => Engine.Objects.Where(o => o.tag == "FallDownCar").ToArray();
    static bool Shown(string name) => Engine.Objects.Any(o => o.name == name && o.activeSelf);

    [Theory]
    [InlineData("Intro Pause StartGame", "Level1")]
    [InlineData("Intro Pause ShopButton", "Shop")]
    [InlineData("Shop Pause Home", "Intro")]
    [InlineData("Shop Pause RestartScene", "Level1")]
    [InlineData("Level1 Pause ShopButton", "Shop")]
    [InlineData("Intro Pause Pause", "Intro")]
    [InlineData("Level1 Pause ExitMenu", "Level1")]
    [InlineData("Level2 2,-4 2,-3.2 Pause RestartScene", "Level2")] // fresh: the hit's star is gone
    public void ButtonLeavesThePauseMenuWithTimeRunning(string run, string then)
    {
        Program.Main(run.Split(' '));
        Assert.Equal((then, 1f, false, false), (Scene, Time.timeScale, Shown("Menu"), Shown("Star1")));
    }

    [Fact]
    public void PauseStopsFallingCarsAndTheSpawnerUntilPausedAgain()
    {
        Program.Main(["Level1", "Pause", "4"]);
        // With time scale 0, deltaTime is 0 and the engine's clock stops, so no coroutine wait
        // comes due while paused.
        Assert.Equal((true, 0f, 8f), (Shown("Menu"), Time.timeScale, Assert.Single(FallingCars).transform.position.y));
        Program.Step("Pause", "1");
        Assert.True(!Shown("Menu") && FallingCars[0].transform.position.y < 8);
    }

    [Fact]
    public void LinksOpenTheStorePageAndFacebook()
    {
        Program.Main(["Intro", "Rating", "Facebook"]);
        Assert.Matches("(?s)OpenURL https://play.google.com/store/apps/details.*OpenURL https://facebook.com/", console.ToString());
    }

    [Fact]
    public void DragMovesTheCarWithTheGrabOffsetOnlyWhileTheFingerIsOnIt()
    {
        // A touch on the traffic car grabs nothing; the second move on this car slips off it.
        Program.Main(["Level1", "2,-1.5", "2,-1", "up", "2.3,-3.9", "2.4,-3.4", "2.4,-2"]);
        var body = Player.GetComponent<Rigidbody2D>();
        // The grab on the player at 2.3,-3.9 sets the offset (2,-4) minus that point, (-0.3,-0.1);
        // the move to 2.4,-3.4 puts the car at 2.1,-3.5, and rounding hides float error in 2.4 -
        // 0.3.
        Assert.Equal((2.1f, -3.5f, false), (MathF.Round(Player.transform.position.x, 3), Player.transform.position.y, body.isKinematic));
        Program.Step("up");
        Assert.True(body.isKinematic);
    }

    [Fact]
    public void SpawnerDropsACarEveryThreeSecondsThatFallsAndIsRemoved()
    {
        // Main's frame plus the 40 frames of "2.5" bring the clock to 41 × 0.0625 = 2.5625 s.
        Program.Main(["Level1", "2.5"]);
        var first = Assert.Single(FallingCars);
        Assert.Equal((0.5f, true), (first.transform.position.y, first.transform.position.x is >= 4 and <= 5));
        Program.Step("0.5");
        Assert.Equal(2, FallingCars.Length);
        Program.Step("3");
        Assert.DoesNotContain(first, Engine.Objects);
    }

    [Fact]
    public void EachTrafficHitLightsTheNextStarAndTheThirdLoses()
    {
        // At -3.2 the player's box reaches the traffic car's at -1.5 (|-3.2 + 1.5| × 2 = 3.4 < 2 +
        // 2); back at -4 (5 is not below 4) they part, so the next move starts a new hit.
        Program.Main(["Level1", "2,-4", "2,-3.2", "2,-4", "2,-3.2"]);
        Assert.True(Shown("Star1") && Shown("Star2") && !Shown("Star3") && !Shown("MenuLose"));
        Program.Step("2,-4", "2,-3.2");
        Assert.True(Shown("Star3") && Shown("MenuLose") && Shown("police") && PlayerScript.lose);
        Assert.Contains("Ad shown", console.ToString());
    }

    [Fact]
    public void AFallingCarLosesAtTheFirstHit()
    {
        // The drag right to x 4.4 leaves the traffic car's column and sits within 0.6 of any spawn
        // x from 4 to 5, which the spawner test checks, so a car falling there overlaps it.
        Program.Main(["Level1", "2,-4", "2.4,-4", "2.8,-4", "3.2,-4", "3.6,-4", "4,-4", "4.4,-4", "up", "4"]);
        Assert.True(Shown("MenuLose") && PlayerScript.lose && !Shown("Star1"));
    }

    [Fact]
    public void ThePlayerAtTheFinishShowsWinnerAndTheWinText()
    {
        // At y 0.8 the player's box misses the finish at 3 (2.2 × 2 = 4.4, not below 4); at 1.6
        // (1.4 × 2 = 2.8 < 4) it enters the trigger.
        Program.Main(["Level1", "2,-4", "2,-3.2", "2,-2.4", "2,-1.6", "2,-0.8", "2,0", "2,0.8"]);
        Assert.False(Shown("Winner") || Shown("WinText"));
        Program.Step("2,1.6");
        Assert.True(Shown("Winner") && Shown("WinText"));
    }

    [Theory]
    [InlineData(true, "Ads initialised")]
    [InlineData(false, "Platform not supported")]
    public void NextScenesLoadsTheNextLevelWithAnAdWhereAdsAreSetUp(bool supported, string log)
    {
        Advertisement.isSupported = supported;
        Program.Main(["Level1", "NextScenes", "NextScenes"]);
        Assert.Equal(("Level2", true, supported), (Scene, console.ToString().Contains(log), console.ToString().Contains("Ad shown")));
    }
}
