/*
 * Lets the user edit the starting positions, speeds, navigation constant, target acceleration and
 * heading error as text fields. On Start it parses each field as a float, stores it in PlayerPrefs
 * under the keys read by the simulation scripts, and loads mainScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sets all initial values into PlayerPrefs and designs the GUI
/// for parameter initial values. Loads into mainScene upon "Start"
/// button click
/// </summary>
public class StartScene : MonoBehaviour
{
    /// <summary>
    /// Defaults place the plane at (40000, 12000) and the missile at the origin, with the missile
    /// three times faster than the plane.
    /// </summary>
    private string xplane = "40000";
    private string yplane = "12000";
    private string xrocket = "0";
    private string yrocket = "0";
    private string vt = "1000";
    private string vm = "3000";
    private string xnp = "3";
    private string xnt = "0";
    private string hedeg = "0";
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 1000, 100), "Plane initial positions: ");
        // TextField returns the edited text on each GUI pass, so the field must be reassigned for
        // edits to persist.
        xplane = GUI.TextField(new Rect(150, 10, 100, 20), xplane);
        yplane = GUI.TextField(new Rect(255, 10, 100, 20), yplane);

        GUI.Label(new Rect(10, 35, 1000, 100), "Rocket initial positions: ");
        xrocket = GUI.TextField(new Rect(150, 35, 100, 20), xrocket);
        yrocket = GUI.TextField(new Rect(255, 35, 100, 20), yrocket);

        GUI.Label(new Rect(10, 60, 1000, 100), "vt");
        vt = GUI.TextField(new Rect(150, 60, 100, 20), vt);

        GUI.Label(new Rect(10, 85, 1000, 100), "vm");
        vm = GUI.TextField(new Rect(150, 85, 100, 20), vm);

        GUI.Label(new Rect(10, 110, 1000, 100), "xnp");
        xnp = GUI.TextField(new Rect(150, 110, 100, 20), xnp);

        GUI.Label(new Rect(10, 135, 1000, 100), "xnt");
        xnt = GUI.TextField(new Rect(150, 135, 100, 20), xnt);

        GUI.Label(new Rect(10, 160, 1000, 100), "hedeg");
        hedeg = GUI.TextField(new Rect(150, 160, 100, 20), hedeg);

        if (GUI.Button(new Rect(10, 200, 100, 50), "Start"))
        {
            //Save all string variables
            PlayerPrefs.SetFloat("rt2", float.Parse(yplane));
            // float.Parse throws a FormatException on non-numeric text, and any save that comes
            // after that failure does not happen.
            PlayerPrefs.SetFloat("rt1", float.Parse(xplane));
            PlayerPrefs.SetFloat("rm2", float.Parse(yrocket));
            PlayerPrefs.SetFloat("rm1", float.Parse(xrocket));
            PlayerPrefs.SetFloat("vt", float.Parse(vt));
            PlayerPrefs.SetFloat("vm", float.Parse(vm));
            PlayerPrefs.SetFloat("xnp", float.Parse(xnp));
            PlayerPrefs.SetFloat("xnt", float.Parse(xnt));
            PlayerPrefs.SetFloat("hedeg", float.Parse(hedeg));

            Debug.Log("Done, Loading Scene");
            // The scene loads only after all nine values have been stored.
            SceneManager.LoadScene("mainScene");
        }
    }
}
