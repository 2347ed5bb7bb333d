/*
 * Tests the game end to end. xUnit makes a new GameTests for each test, so each test gets a new
 * MeteorScene and a StringWriter that catches Engine.Log lines. Each test then drives frames with
 * Play and asserts on active state, components, positions and log text. Field initializers run
 * before the constructor body, so lines logged while the scene is built, such as the spawner being
 * hidden, never reach _log.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in has one scene: the tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly MeteorScene _scene = new MeteorScene();
    readonly StringWriter _log = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(_log);
    }

    static void Play(float seconds, params KeyCode[] keys) => MeteorScene.Play(seconds, keys);

    /// <summary>
    /// This searches only active scene objects, so null means no active object carries T.
    /// </summary>
    static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>A key on the menu, then the intro: the shower has begun, the time is 5.5 s.</summary>
    static void StartShower()
    {
        // This is six frames, with Z down only in the first one. Together with the next call it
        // makes 330 frames, or 5.5 s.
        Play(0.1f, KeyCode.Z);
        Play(5.4f);
    }

    [Fact]
    public void AKeyOnTheMenuPlaysTheIntroOnce()
    {
        Play(0.1f, KeyCode.Z);
        Play(1.0f);
        Assert.False(_scene.Door.activeSelf);
        // A second key press during the intro. The intro must still finish by 5.2 s, with the
        // player brought down to about y 100 from its start at 200.
        Play(1.0f, KeyCode.DownArrow);
        Play(3.1f);
        Assert.True(_scene.MeteorSpawner.activeSelf);
        Assert.False(_scene.MainMenu.activeSelf);
        Assert.True(_scene.Player.GetComponent<MovementScript>().enabled);
        Assert.True(_scene.Player.GetComponent<MeteorHitScript>().enabled);
        Assert.True(_scene.Door.activeSelf);
        Assert.Equal(100, _scene.Player.transform.position.y, 2.0f);
    }

    [Fact]
    public void TheLogoAppearsAtFourSecondsThenFadesAway()
    {
        Play(0.1f, KeyCode.Z);
        // Time adds 1/60 per frame in floats, so the checks sit a tenth of a second either side of
        // 4 s.
        Play(3.9f);
        Assert.Null(Find<LogoScript>());
        Play(0.1f);
        SpriteRenderer logo = Find<LogoScript>().GetComponent<SpriteRenderer>();
        Play(1.5f);
        Assert.InRange(logo.color.a, 0.1f, 0.9f);
        Play(1.0f);
        Assert.Null(Find<LogoScript>());
    }

    [Fact]
    public void TheTitleWigglesWithTheSinesOfTheTime()
    {
        Play(0.5f);
        // Time.time advances before the Updates run, so the value read here is the one the last
        // Update saw.
        Assert.Equal(System.MathF.Sin(Time.time) * 8, _scene.Title.transform.localPosition.x, 0.001f);
        Assert.Equal(System.MathF.Sin(Time.time * 1.2f) * 8, _scene.Title.transform.localPosition.y, 0.001f);
    }

    [Fact]
    public void ArrowsMoveThePlayerUntilTheShutDoorStopsIt()
    {
        StartShower();
        Play(1.0f, KeyCode.RightArrow);
        // Speed 100 over 60 frames moves the player 100. With LeftShift, 0.5 s covers the same 100
        // back to 0, which is twice as fast.
        Assert.Equal(100, _scene.Player.transform.position.x, 0.1f);
        Assert.True(_scene.Player.GetComponent<SpriteRenderer>().flipX);
        Play(0.5f, KeyCode.LeftArrow, KeyCode.LeftShift);
        Assert.Equal(0, _scene.Player.transform.position.x, 0.1f);
        Play(1.0f, KeyCode.UpArrow);
        // The door's bottom edge is at 140. Subtracting 14 for half the 28-wide body and a 0.01
        // gap gives y 125.99.
        Assert.Equal(140 - 14 - 0.01f, _scene.Player.transform.position.y, 0.001f);
    }

    [Fact]
    public void ThePlayersSortingOrderFollowsItsHeight()
    {
        StartShower();
        Play(0.5f, KeyCode.DownArrow);
        Play(0.1f);
        Assert.Equal((int)System.MathF.Floor(-_scene.Player.transform.position.y), _scene.Player.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void ALandedMeteorIsCountedAndLeavesCraterAndRubble()
    {
        StartShower();
        // The meteor falling now. The crater and rubble are expected 32 below this point, and the
        // interpolated Vector3 uses the same format as the log.
        Vector3 below = Find<MeteorScript>().transform.position + new Vector3(0, -32, 0);
        Play(9.8f);
        Assert.Equal("Only 1 meteor landed, superb job!", _scene.EndScreen.GetComponent<Text>().text);
        Assert.Contains($"Crater instantiated at {below}", _log.ToString());
        Assert.Contains($"Rubble instantiated at {below}", _log.ToString());
        // At 15.3 s the camera is still shaken, and it is back at zero 0.5 s later, past the 0.3 s
        // shake duration.
        Assert.NotEqual(Vector3.zero, Camera.main.transform.position);
        Play(0.5f);
        Assert.Equal(Vector3.zero, Camera.main.transform.position);
        Assert.Contains("Meteor destroyed", _log.ToString());
    }

    [Fact]
    public void ZSendsALowMeteorAwayOnlyOnceItsCooldownIsOver()
    {
        StartShower();
        MeteorScript meteor = Find<MeteorScript>();
        Play(1.4f);
        // The player's 48-wide box reaches 24 to each side and the meteor's 32-wide box reaches
        // 16, so an offset of 20 makes them overlap.
        _scene.Player.transform.position = meteor.transform.position + new Vector3(20, 0, 0);
        // Each 0.02 s call is one frame, so each call is a separate key-down.
        Play(0.02f, KeyCode.Z);
        Play(0.4f);
        Play(0.02f, KeyCode.Z);
        Assert.DoesNotContain("plays its sound", _log.ToString());
        Play(0.2f);
        Play(0.02f, KeyCode.Z);
        Assert.Contains("Meteor plays its sound", _log.ToString());
        Play(1.5f);
        Assert.Contains("Meteor destroyed", _log.ToString());
        Assert.DoesNotContain("Crater", _log.ToString());
    }

    [Fact]
    public void TheResultTextTellsHowManyMeteorsLanded()
    {
        Play(0.02f);
        EndManager endManager = _scene.House.GetComponent<EndManager>();
        string After(int landings)
        {
            for (int i = 0; i < landings; i++)
            {
                endManager.UpdateResult();
            }
            return _scene.EndScreen.GetComponent<Text>().text;
        }
        // Landings add up across calls: 1, then 4, 9 and 10.
        Assert.Equal("Only 1 meteor landed, superb job!", After(1));
        Assert.Equal("4 meteors landed, not too bad!", After(3));
        Assert.Equal("9 meteors landed, that's pretty rough.", After(5));
        Assert.Equal("Ouch, 10 meteors landed. The property will never be the same", After(1));
    }

    [Fact]
    public void MeteorsFallApartFasterAfterTenSecondsAndStopAfterSixty()
    {
        StartShower();
        Play(65.0f);
        string log = _log.ToString();
        float start = float.Parse(Regex.Match(log, @"(\S+) Meteor Spawner shown").Groups[1].Value);
        var meteors = Regex.Matches(log, @"(\S+) Meteor instantiated at \((\S+), (\S+),")
            .Select(m => (time: float.Parse(m.Groups[1].Value) - start, x: float.Parse(m.Groups[2].Value), y: float.Parse(m.Groups[3].Value))).ToList();
        // A meteor's 32-wide box stays off the fences around x -200..200, y -100..140, and off the meteors still falling.
        Assert.All(meteors, m => Assert.True(m.x >= -184 && m.x <= 184 && m.y >= -84 && m.y <= 124));
        // Meteors spawned less than 10 s apart must be at least 32 apart on one axis, so their
        // boxes can't overlap.
        Assert.All(meteors, m => Assert.All(meteors.Where(o => o != m && System.Math.Abs(o.time - m.time) < 10),
            o => Assert.True(System.Math.Abs(o.x - m.x) >= 32 || System.Math.Abs(o.y - m.y) >= 32)));
        Assert.Equal(5, meteors.Count(m => m.time < 10));
        Assert.True(meteors.Count(m => m.time >= 50) > 5);
        Assert.All(meteors, m => Assert.True(m.time < 60));
    }

    [Fact]
    public void AfterTheShowerTheDoorOpensAndThePlayerGoesHome()
    {
        StartShower();
        Play(64.4f);
        // At 69.9 s the end screen is still hidden, and it must be shown by 70.2 s.
        Assert.False(_scene.EndScreen.activeSelf);
        Play(0.3f);
        Assert.True(_scene.EndScreen.activeSelf);
        Play(1.7f);
        Assert.True(_scene.Door.activeSelf);
        Play(0.3f);
        Assert.False(_scene.Door.activeSelf);
        Play(1.0f, KeyCode.UpArrow);
        Assert.True(_scene.Door.activeSelf);
        Assert.False(_scene.Player.activeSelf);
    }
}
