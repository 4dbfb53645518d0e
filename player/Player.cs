/*
 * Scenes exist here only as builders that RegisterScenes hands to SceneManager, and Main turns
 * each line of standard input into GUI or Input state plus frames, then prints the draw list of
 * the last frame. A typed text or a click must be set before the frame that reads it, while a held
 * axis stays set across frames.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: builds StartScene and mainScene as their scene files would hold them,
/// then runs frames from the commands typed on standard input and prints the screen after each.
/// </summary>
public static class Player
{
    public static void RegisterScenes()
    {
        // Each builder runs inside LoadPending after the old scene's objects are cleared, so every
        // object made here joins the new scene.
        SceneManager.RegisterScene("StartScene", () => new GameObject("StartScene").AddComponent<StartScene>());
        SceneManager.RegisterScene("mainScene", () =>
        {
            GameObject plane = new GameObject("plane");
            // Linked only through parent, so plane.transform.Find("Body") finds it.
            new GameObject("Body").transform.parent = plane.transform;
            GameObject rocket = new GameObject("rocket");
            new GameObject("Main Camera").transform.position = new Vector3(0, 0, -10);
            // The fields that the scene's inspector sets.
            DataCollector dataCollector = new GameObject("DataCollector").AddComponent<DataCollector>();
            dataCollector.plane = plane;
            dataCollector.rocket = rocket;
            GUIComponents guiComponents = new GameObject("GUIComponents").AddComponent<GUIComponents>();
            guiComponents.plane = plane;
            guiComponents.rocket = rocket;
        });
    }

    static void Main()
    {
        RegisterScenes();
        // Only queues the scene; the RunFrame below loads it at its start and then draws it.
        SceneManager.LoadScene("StartScene");
        SceneManager.RunFrame();
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // At most three parts, so the text of type keeps its spaces; "type 2" alone types an
            // empty text.
            string[] words = line.Split(' ', 3);
            switch (words[0])
            {
                case "type":
                    GUI.Type(int.Parse(words[1]), words.Length > 2 ? words[2] : "");
                    SceneManager.RunFrame();
                    break;
                case "click":
                    // Taken from the whole line, since a caption with spaces would be split across
                    // words[1] and words[2].
                    GUI.Click(line.Substring("click ".Length));
                    SceneManager.RunFrame();
                    break;
                case "axis":
                    // No frame runs; the value holds for every later frame until set again.
                    Input.SetAxis(words[1], float.Parse(words[2]));
                    break;
                case "frames":
                    int count = int.Parse(words[1]);
                    for (int i = 0; i < count; i++)
                    {
                        SceneManager.RunFrame();
                    }
                    break;
                default:
                    // An empty line lands here too, and the screen printed after it is the
                    // unchanged one from the last frame.
                    Console.WriteLine("Commands: type N TEXT, click CAPTION, axis NAME VALUE, frames N");
                    break;
            }
            PrintScreen();
        }
    }

    static void PrintScreen()
    {
        Console.WriteLine("---- screen ----");
        GUI.screen.ForEach(Console.WriteLine);
        Console.WriteLine("----------------");
    }
}
