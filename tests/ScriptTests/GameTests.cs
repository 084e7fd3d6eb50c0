/*
 * Drives the example scene through Program.Play, one input line per string, and checks what the
 * scripts do to the camera, cursor, triangles, players, particles and log. Every case rebuilds the
 * scene in the constructor, and parallel runs are off because the scene, input, time and resources
 * are static. Input names ending in 2 steer Red and those ending in 4 steer Yellow.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene as a player would, through the stand-in's input.
public class GameTests
{
    public GameTests() => Program.BuildScene();

    private static void Play(params string[] lines) => Array.ForEach(lines, Program.Play);

    private static Transform Find(string name) => GameObject.Find(name).transform;

    private static Rigidbody2D Body(string name) => GameObject.Find(name).GetComponent<Rigidbody2D>();

    [Fact]
    public void CameraFramesThePlayersAndGlidesWhenTheirNumberChanges()
    {
        // At 0.02 s a frame, 60 frames give 1.2 s to settle, and players at -6, -2, 2 and 6 sit
        // evenly about x 0.
        Play("60");
        var camera = Camera.main.transform;
        Assert.Equal(0, camera.position.x, 3);
        // Without Yellow the rest sit at -6, -2 and 2, centred on -2; the camera gets partway
        // there in 25 frames and all the way by 60.
        Object.Destroy(GameObject.Find("Yellow"));
        Play("25");
        Assert.InRange(camera.position.x, -1.9f, -0.1f);
        Play("35");
        Assert.Equal(-2, camera.position.x, 3);
        Find("Blue").position = new Vector3(-60, 0.5f, 0);
        Play("1");
        Assert.Equal(-10, camera.position.x, 3);
        Play("1 Reset");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void HitShakesTheCameraAndTheShakeFades()
    {
        var shake = Camera.main.GetComponent<CameraShake>();
        Play("60", "1 RStickX2=-1 Dash2=1", "6");
        Assert.InRange(shake.shakeIntesity, 0.3f, 0.5f);
        Assert.InRange(Math.Abs(shake.transform.position.y - 0.5f), 1e-6f, shake.shakeIntesity);
        Play("25");
        Assert.Equal(0, shake.shakeIntesity);
        Assert.Equal(0.5, shake.transform.position.y, 3);
    }

    [Fact]
    public void CursorIsHiddenAndFollowsTheMouse()
    {
        // Screen point (520, 360) is (120, 60) pixels from the centre, which at 60 pixels a unit
        // is (2, 1) from the camera.
        Play("60 mouse=520,360");
        var camera = Camera.main.transform.position;
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.Equal(camera.x + 2, Find("Cursor").position.x, 3);
        Assert.Equal(camera.y + 1, Find("Cursor").position.y, 3);
    }

    [Fact]
    public void TrianglesPointOneUnitTowardTheCursorAndTheStick()
    {
        // The mouse lands at camera plus (-2, 4), up-right at 45 degrees from Blue at (-6, 0.5),
        // so one unit along it adds 0.707 to each coordinate; Red's stick puts its triangle one
        // unit right of -2.
        Play("60", "1 RStickX2=1 mouse=280,540");
        Assert.Equal(-5.293, Find("Blue Triangle").position.x, 3);
        Assert.Equal(1.207, Find("Blue Triangle").position.y, 3);
        Assert.Equal(-1, Find("Red Triangle").position.x, 3);
    }

    [Fact]
    public void PlayerRollsJumpsAndJumpsOnceMoreInTheAir()
    {
        var yellow = Body("Yellow");
        Play("2", "10 Horizontal4=1");
        Assert.Equal(2, yellow.velocity.x, 3);
        Assert.True(yellow.angularVelocity < 0);
        yellow.angularVelocity = -500;
        Play("5 Horizontal4=1");
        Assert.Equal(2, yellow.velocity.x, 3);
        Play("1 Jump4");
        Assert.Equal(8, yellow.velocity.y, 3);
        // Twenty frames leave Yellow in the air, where one more jump still gives 8 but a third
        // lets gravity win; 150 frames later it can jump again.
        Play("20", "1 Jump4");
        Assert.Equal(8, yellow.velocity.y, 3);
        Play("1 Jump4");
        Assert.True(yellow.velocity.y < 7.9f);
        Play("150", "1 Jump4");
        Assert.Equal(8, yellow.velocity.y, 3);
    }

    [Fact]
    public void DashGoesTowardTheTriangleWithDragAndACooldown()
    {
        var yellow = Body("Yellow");
        Play("2", "1 RStickX4=1 Dash4=1");
        Assert.Equal(50 / Math.Sqrt(2), yellow.velocity.x, 3);
        Assert.Equal(5, yellow.drag);
        // Thirty frames later the drag is back to 0, yet the held dash does not fire again; fifty
        // frames on it does.
        Play("30 RStickX4=1 Dash4=1");
        Assert.InRange(yellow.velocity.x, 1, 10);
        Assert.Equal(0, yellow.drag);
        Play("50 RStickX4=1 Dash4=1");
        Assert.True(yellow.velocity.x > 20);
    }

    [Fact]
    public void FallenPlayerRespawnsFiveSecondsLater()
    {
        Play("1");
        // x 40 is past the ground's right end at 30, so Red falls.
        Find("Red").position = new Vector3(40, 0.5f, 0);
        Play("405");
        Assert.Null(GameObject.Find("Red"));
        Play("10");
        var red = GameObject.Find("Red");
        Assert.Same(Resources.Load("Red"), red.GetComponent<Renderer>().material);
        Assert.InRange(red.transform.position.x, -20, 19);
        Play("1 RStickX2=1");
        Assert.Equal(red.transform.position.x + 1, Find("Red Triangle").position.x, 3);
    }

    [Fact]
    public void HitPushesTheVictimAwayAndCoversItInGibsOfItsColour()
    {
        Play("2", "1 RStickX2=-1 Dash2=1", "6");
        var lastHit = typeof(PlayerScoring).GetField("lastHit", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal("Red", lastHit.GetValue(Find("Blue").GetComponent<PlayerScoring>()));
        Assert.True(Body("Blue").velocity.x < -10);
        var gibs = Object.FindObjectsOfType<ParticleSystem>().Single();
        Assert.Same(Find("Blue"), gibs.transform.parent);
        Assert.Equal(Color.cyan, gibs.startColor);
        Play("1");
        // The gibs' rate follows Blue's speed: a hundred per unit a second, less a hundred.
        Assert.Equal(Body("Blue").velocity.magnitude * 100 - 100, gibs.emissionRate, 2);
        Play("17");
        Assert.Null(gibs.transform.parent);
    }

    [Fact]
    public void HardLandingThrowsSparksThatStopAndGo()
    {
        Play("2");
        // Dropped from y 10 onto ground whose top is at 0, a 1-unit box falls 9.5 units and lands
        // at about 13.6 units a second.
        Find("Red").position = new Vector3(-2, 2, 0);
        Find("Yellow").position = new Vector3(6, 10, 0);
        Body("Yellow").velocity = new Vector2(1, 0);
        Play("70");
        var sparks = Object.FindObjectsOfType<ParticleSystem>().Single();
        Assert.Same(Find("Yellow"), sparks.transform.parent);
        Assert.InRange(sparks.startSpeed, 130, 140);
        Assert.Equal(sparks.startSpeed * 10, sparks.emissionRate, 2);
        Assert.NotNull(Find("Yellow").GetComponent<PlayerScoring>().concrete);
        Play("1");
        Assert.Equal(100, sparks.emissionRate, 2);
        Play("52");
        Assert.Equal(0, sparks.emissionRate);
        Play("1 Jump4", "1");
        Assert.Null(sparks.transform.parent);
        Play("52");
        Assert.False(sparks);
        Play("300");
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
    }

    [Fact]
    public void ScriptsOnAnUnknownNameLogIt()
    {
        var log = new StringWriter();
        // Debug.Log writes to the console, so capturing the console collects what the scripts log.
        Console.SetOut(log);
        Play("2");
        // A bare clone of the template, named Player(Clone) rather than a colour, sits at -4,
        // where Red's leftward dash reaches it.
        Object.Instantiate(Resources.Load("Player"), new Vector3(-4, 0.5f, 0), Quaternion.identity);
        Play("1 RStickX2=-1 Dash2=1", "3");
        // Three parts after the split mean the message was logged twice.
        Assert.Equal(3, log.ToString().Split("There is a player script on something that's not a player").Length);
        Assert.Contains("Not real", log.ToString());
    }
}
