/*
 * Each GUI pass draws red labels with the plane and rocket scene positions and the plane's xnt
 * scaled by 30. An Exit button asks the DataCollector object to save results and loads the start
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Used for the data labels GUI components
/// </summary>
public class GUIComponents : MonoBehaviour
{
    public GameObject plane;
    public GameObject rocket;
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
        string tempPlane = string.Format("Plane location: {0:0.00} {1:0.00}", plane.GetComponent<Transform>().position.x, plane.GetComponent<Transform>().position.y);
        string tempRocket = string.Format("Rocket location: {0:0.00} {1:0.00}", rocket.GetComponent<Transform>().position.x, rocket.GetComponent<Transform>().position.y);
        // Finds the object named DataCollector on every GUI pass; the value matches the xnt column
        // written to the CSV.
        string tempXnt = string.Format("Plane Xnt: {0:0.00}", GameObject.Find("DataCollector").GetComponent<DataCollector>().getXnt()*30.0);
        GUIStyle g = new GUIStyle();
        g.normal.textColor = Color.red;
        GUI.Label(new Rect(0, 0, 200, 100), tempPlane, g);
        GUI.Label(new Rect(300, 0, 200, 100), tempRocket, g);
        GUI.Label(new Rect(0, 20, 200, 100), tempXnt, g);

        if(GUI.Button(new Rect(600, 0, 100, 100), "Exit"))
        {
            Debug.Log("Exit Button Pressed");
            // saveResults writes only when the stored score reaches the saved maximum.
            GameObject.Find("DataCollector").GetComponent<DataCollector>().saveResults();
            SceneManager.LoadScene("StartScene");
        }
    }
}
