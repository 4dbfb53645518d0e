/*
 * Each test registers a scene of its own whose builder attaches one component and keeps the
 * objects it needs in locals, then loads it and runs frames. The Calculator test first clicks
 * Start in StartScene, so the values that click leaves are in place before the calculator scene
 * replaces mainScene at the start of the next frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The older components, Calculator and PlaneBehavior, attached to objects of a scene of their own.
/// </summary>
public class ComponentTests
{
    [Fact]
    public void CalculatorRunsTheWholeChaseFromStartScenesValuesInOneFrame()
    {
        Player.RegisterScenes();
        SceneManager.LoadScene("StartScene");
        SceneManager.RunFrame();
        GUI.Click("Start");
        SceneManager.RunFrame();
        GameObject rocket = null;
        SceneManager.RegisterScene("calculator", () =>
        {
            Calculator calculator = new GameObject("Calculator").AddComponent<Calculator>();
            calculator.plane = new GameObject("plane");
            calculator.rocket = rocket = new GameObject("rocket");
        });
        SceneManager.LoadScene("calculator");
        SceneManager.RunFrame();

        // The target flies straight along y 12000 from x 40000 towards the rocket's start at 0.
        Assert.Equal(12000, rocket.transform.position.y, 1.0);
        Assert.InRange(rocket.transform.position.x, 29000, 30000);
    }

    [Fact]
    public void PlaneBehaviorMovesAlongTheHeldAxes()
    {
        GameObject plane = null;
        SceneManager.RegisterScene("plane", () => (plane = new GameObject("plane")).AddComponent<PlaneBehavior>());
        SceneManager.LoadScene("plane");
        // deltaTime scales with timeScale, so this pins a frame to 0.02.
        Time.timeScale = 1;
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", -0.5f);
        SceneManager.RunFrame();
        // Released before the asserts, so a failure still leaves no axis held for later tests.
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);

        // One frame at axis 1 moves 2 × 0.02 = 0.04 in x, and axis -0.5 gives -0.02 in y.
        Assert.Equal(2 * Time.deltaTime, plane.transform.position.x);
        Assert.Equal(-Time.deltaTime, plane.transform.position.y);
    }
}
