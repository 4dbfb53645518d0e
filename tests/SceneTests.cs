/*
 * Plays the game through StartScene and mainScene as a user would, with the helpers below standing
 * in for clicks, frames and reading the screen. xUnit builds a new instance for each test, so the
 * constructor gives every test its own temporary data folder, releases the Vertical axis and
 * starts from a freshly drawn StartScene. Results are checked both on screen and in the files the
 * game writes under Results.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one shared state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of StartScene and mainScene, through the scenes as the player builds them.
/// </summary>
public class SceneTests
{
    readonly string results;

    public SceneTests()
    {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        results = Path.Combine(Application.dataPath, "Results");
        Input.SetAxis("Vertical", 0);
        Player.RegisterScenes();
        SceneManager.LoadScene("StartScene");
        // Runs the frame that loads and draws StartScene, so its fields and buttons are on screen
        // from the start.
        SceneManager.RunFrame();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            SceneManager.RunFrame();
        }
    }

    static void Press(string caption)
    {
        // A click counts only in the next frame, and EndFrame clears it there, so each press runs
        // exactly one frame.
        GUI.Click(caption);
        SceneManager.RunFrame();
    }

    static string Shown(string label)
    {
        // Gives the text after the first screen line that starts with label, or null when no line
        // does.
        return GUI.screen.Find(line => line.StartsWith(label))?.Substring(label.Length);
    }

    // Starts the chase and runs it until the result window shows; gives the frames it ran.
    static int Chase()
    {
        Press("Start");
        int frames = 0;
        // Capped at 5000 frames, 100 seconds of game time at timeScale 1, so a chase that never
        // ends fails instead of hanging.
        for (; Shown("RTM: ") == null && frames < 5000; frames++)
        {
            SceneManager.RunFrame();
        }
        return frames;
    }

    static string Readout(GameObject gameObject)
    {
        // Two decimals in the current culture, matched against the readouts on screen.
        return string.Format("{0:0.00} {1:0.00}", gameObject.transform.position.x, gameObject.transform.position.y);
    }

    [Fact]
    public void StartLoadsMainSceneWithThePlaneAndRocketAtTheTypedPositions()
    {
        // Judged by the asserts, fields 0 to 3 are plane x, plane y, rocket x and rocket y, each
        // shown divided by 200: 30000 gives 150 and 1000 gives 5.
        GUI.Type(0, "30000");
        GUI.Type(1, "10000");
        GUI.Type(2, "2000");
        GUI.Type(3, "1000");
        Press("Start");
        // The press loads mainScene at the end of its frame; this frame runs its Start and first
        // Update.
        SceneManager.RunFrame();

        // One frame has moved them by less than half a world unit.
        Assert.Equal(150, GameObject.Find("plane").transform.position.x, 0.5);
        Assert.Equal(50, GameObject.Find("plane").transform.position.y, 0.5);
        Assert.Equal(10, GameObject.Find("rocket").transform.position.x, 0.5);
        Assert.Equal(5, GameObject.Find("rocket").transform.position.y, 0.5);
    }

    [Fact]
    public void TheRocketAboveThePlanePointsDownAtIt()
    {
        // Only the rocket's y changes, to 20000, 100 world units; the other fields keep what
        // StartScene shows.
        GUI.Type(3, "20000");
        Press("Start");
        SceneManager.RunFrame();

        Vector3 plane = GameObject.Find("plane").transform.position;
        Vector3 rocket = GameObject.Find("rocket").transform.position;
        // The angle of the line from rocket to plane in degrees; with the plane below it is
        // negative, so the expected eulerAngles.x is positive.
        double angle = Math.Atan2(plane.y - rocket.y, plane.x - rocket.x) * 180 / Math.PI;
        Assert.Equal(-angle, GameObject.Find("rocket").transform.eulerAngles.x, 0.01);
    }

    [Fact]
    public void StartWithAnEmptiedFieldLogsTheParseErrorAndStays()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Captures Debug.Log and the frame loop's exception log, which prints the exception's type
        // name.
        Console.SetOut(log);
        // An emptied field 4 fails to parse when Start is pressed, and no scene load follows, so
        // StartScene stays.
        GUI.Type(4, "");
        Press("Start");
        // Restored before the asserts so that a failing one does not leave output captured.
        Console.SetOut(console);

        Assert.Contains("FormatException", log.ToString());
        Assert.NotNull(GameObject.Find("StartScene"));
        Assert.Null(GameObject.Find("plane"));
    }

    [Fact]
    public void TheChaseFromTheDefaultsEndsWithinOneHundredOfThePlane()
    {
        Chase();

        Assert.True(double.Parse(Shown("RTM: ")) <= 100);
        // On a collision course the line of sight does not turn, so no acceleration is commanded.
        Assert.Equal(0, double.Parse(Shown("XNC: ")), 1e-6);
    }

    [Fact]
    public void HoldingVerticalChangesThePlanesXnt()
    {
        Press("Start");
        // The constructor released Vertical, so after ten frames Xnt still reads 0.00.
        Frames(10);
        Assert.Equal("0.00", Shown("Plane Xnt: "));

        Input.SetAxis("Vertical", 1);
        Frames(10);

        Assert.NotEqual("0.00", Shown("Plane Xnt: "));
    }

    [Fact]
    public void TheLocationReadoutsFollowThePlaneAndRocket()
    {
        Press("Start");
        Frames(50);

        Assert.Equal(Readout(GameObject.Find("plane")), Shown("Plane location: "));
        Assert.Equal(Readout(GameObject.Find("rocket")), Shown("Rocket location: "));
        // Keeps the readout check from passing only because nothing moved.
        Assert.NotEqual("0.00 0.00", Shown("Rocket location: "));
    }

    [Fact]
    public void SaveWritesTheTrackAndMaxScoreAndGoesBackToStartScene()
    {
        int frames = Chase();
        string score = Shown("Current Score: ");
        Press("Save");

        string[] csv = Directory.GetFiles(results, "*.csv");
        Assert.Single(csv);
        Assert.Matches(@"^\d\d-\d\d-\d{4}-\d{6}\.csv$", Path.GetFileName(csv[0]));
        string[] rows = File.ReadAllText(csv[0]).Trim().Split(Environment.NewLine);
        Assert.Equal("xplane,yplane,xrocket,yrocket,vc,xnc,xnt,rtm,time", rows[0]);
        // The header plus one row for each frame Chase counted.
        Assert.Equal(frames + 1, rows.Length);
        // With no stored max, the shown score becomes max_score.
        Assert.Equal(score, File.ReadAllText(Path.Combine(results, "max_score")).Trim());
        Assert.NotNull(GameObject.Find("StartScene"));
    }

    [Fact]
    public void SaveBelowTheStoredMaxScoreAndCancelWriteNothing()
    {
        Directory.CreateDirectory(results);
        File.WriteAllText(Path.Combine(results, "max_score"), "1000000\n");
        Chase();
        // The shown max comes from the stored file.
        Assert.Equal("1000000", Shown("Max Score: "));
        Press("Save");
        // Only max_score is there, so Save wrote no track.
        Assert.Equal(new[] { Path.Combine(results, "max_score") }, Directory.GetFiles(results));

        // Removes the folder, so the Cancel check is just whether it comes back.
        Directory.Delete(results, true);
        Chase();
        Press("Cancel");
        Assert.False(Directory.Exists(results));
        Assert.NotNull(GameObject.Find("StartScene"));
    }

    [Fact]
    public void ExitDuringTheChaseSavesTheTrackAndGoesBackToStartScene()
    {
        Press("Start");
        Frames(10);
        Press("Exit");

        string[] rows = File.ReadAllText(Directory.GetFiles(results, "*.csv")[0]).Trim().Split(Environment.NewLine);
        // The header plus eleven data rows.
        Assert.Equal(12, rows.Length);
        // With no stored max, Exit stored a score of 0.
        Assert.Equal("0", File.ReadAllText(Path.Combine(results, "max_score")).Trim());
        Assert.NotNull(GameObject.Find("StartScene"));

        // Below a stored max score, Exit keeps the saved track and max_score.
        File.WriteAllText(Path.Combine(results, "max_score"), "1000000\n");
        string[] saved = Directory.GetFiles(results);
        // The first Exit went back to StartScene, so Start is on screen again.
        Press("Start");
        Press("Exit");
        Assert.Equal(saved, Directory.GetFiles(results));
        Assert.Equal("1000000", File.ReadAllText(Path.Combine(results, "max_score")).Trim());
    }
}
