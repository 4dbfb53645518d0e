/*
 * Runs an interactive pursuit in which vertical input steers the plane and a
 * proportional-navigation step moves the rocket once per frame, logging each frame as a CSV row.
 * When closing velocity stops being positive or range drops to 100, OnGUI freezes time, computes a
 * score once and shows a results window. Saving writes the CSV and a max_score file into Results,
 * but only when the run's score reaches the stored maximum. Positions are kept in simulation units
 * and divided by locScale for the scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Class that saves and exports the results of 
/// simulation to .csv file.
/// Includes all the calculation logic and guidance mechanics
/// that are run at every frame.
/// </summary>
public class DataCollector : MonoBehaviour
{
    //test variables
    private List<String[]> list;
    /// <summary>
    /// Simulation state shared by Update, guidanceSimulation3 and the results window; rt1, rt2 and
    /// rm1, rm2 are in simulation units.
    /// </summary>
    private double vm, vt, xnt, hedeg, xnp, rm1, rm2, rt1, rt2, beta, vt1, vt2, he, t, s, rtm1, rtm2, rtm, xlam, xlead, thet, vm1, vm2, vtm1, vtm2, vc, betaold, rt1old, rt2old, rm1old, rm2old, vm1old, vm2old, betad, am1, am2, xlamd, xnc, h;

    //How long the sim has been running for
    private DateTime t0;
    //Should we show the pop up window
    private bool showWindow;
    /// <summary>
    /// Makes the score and final values get computed only on the first OnGUI call after the run
    /// stops.
    /// </summary>
    private bool firstShow;
    /// <summary>
    /// Latched flags: once set, the camera keeps following the plane on that axis.
    /// </summary>
    private bool cameraMoveX;
    private bool cameraMoveY;

    //conversion scales for locations and speed to exact decimal places
    public float locScale = 200;
    /// <summary>
    /// Scene position equals simulation value divided by locScale, so rt1=40000 places the plane at
    /// x=200.
    /// </summary>
    public float speedScale = 100;
    public GameObject plane;
    public GameObject rocket;
    //For the exit pop-up window with results
    private double oldXnc;
    private double totalXnc;
    private double finalRtm;
    private double totalTime;
    private double score;
    private double maxScore;

    void Start()
    {
        // Resets the clock, because OnGUI sets timeScale to 0 and that value survives scene
        // reloads.
        Time.timeScale = 1;

        list = new List<string[]>();
        // Nine columns; updateWindowVars reads index 7 (rtm) of the last row, and each frame
        // writes xnt multiplied by 30.
        list.Add(new string[] { "xplane", "yplane", "xrocket", "yrocket", "vc", "xnc", "xnt", "rtm", "time"});

        //Start parameters
        vm = PlayerPrefs.GetFloat("vm");
        vt = PlayerPrefs.GetFloat("vt");
        xnt = PlayerPrefs.GetFloat("xnt");
        xnp = PlayerPrefs.GetFloat("xnp");
        hedeg = PlayerPrefs.GetFloat("hedeg");
        rt1 = PlayerPrefs.GetFloat("rt1");
        rt2 = PlayerPrefs.GetFloat("rt2");
        rm1 = PlayerPrefs.GetFloat("rm1");
        rm2 = PlayerPrefs.GetFloat("rm2");

        beta = 0;
        getMaxScore();
        oldXnc = 0;
        totalXnc = 0;

        // Scene positions are scaled down from the simulation units read above.
        plane.transform.position = new Vector3((float)rt1 / locScale, (float)rt2 / locScale, 0);
        rocket.transform.position = new Vector3((float)rm1 / locScale, (float)rm2 / locScale, 0);

        t0 = System.DateTime.Now;

        showWindow = false;
        firstShow = true;
        cameraMoveX = false;
        cameraMoveY = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!showWindow)
        {
            // xnt accumulates input: a full Vertical axis of 1 with fixedDeltaTime 0.02 adds
            // 0.0002 per frame.
            xnt += Input.GetAxis("Vertical") / 100 * Time.fixedDeltaTime;
            vt = vt + (float)xnt;

            // Here beta is treated as degrees and converted to radians.
            double planeMove1 = vt * Math.Cos(beta * (Math.PI / 180));
            double planeMove2 = vt * Math.Sin(beta * (Math.PI / 180));

            // Moves by fixedDeltaTime rather than real frame time, so plane speed per frame does
            // not depend on frame rate; a positive x component moves the plane toward negative x.
            plane.transform.position += new Vector3(-1 * ((float)planeMove1 / speedScale) * Time.fixedDeltaTime, (float)planeMove2 / speedScale * Time.fixedDeltaTime, 0);
            beta += xnt;


            // Rotates the child named Body to match the heading; Find returns null if no such
            // child exists.
            plane.transform.Find("Body").eulerAngles = new Vector3(-1 * (float)beta, -90, 0);

            //Adjust camera prior to showing the scene
            adjustCamera();

            // Converts the moved plane back to simulation units for guidance.
            rt1 = plane.transform.position.x * locScale;
            rt2 = plane.transform.position.y * locScale;

            //Guidance system
            guidanceSimulation3();

            //Move rocket
            rocket.transform.position = new Vector3((float)rm1 / locScale, (float)rm2 / locScale, 0);
            rocket.transform.eulerAngles = new Vector3((float)adjustRocketrotation(), 90, -90);


            //Getting the xnc
            double avgXnc = (xnc + oldXnc) / 2 * Time.fixedDeltaTime;
            // Adds the trapezoid between this frame's and the last frame's xnc: (10+6)/2·0.02 =
            // 0.16.
            totalXnc += avgXnc;
            oldXnc = xnc;

            //Add values to save to one line
            list.Add(new string[] { (plane.transform.position.x * locScale).ToString(), (plane.transform.position.y * locScale).ToString(), (rocket.transform.position.x * locScale).ToString(), (rocket.transform.position.y * locScale).ToString(), vc.ToString(), xnc.ToString(), (xnt * 30).ToString(), rtm.ToString(), (DateTime.Now - t0).TotalSeconds.ToString()});

            Debug.Log(vc);

            //Check if we should showWindow now
            if (vc <= 0 || rtm <= 100)
            {
                // Fires when closing velocity is no longer positive (range opening) or range is
                // within 100 units; Update then stops advancing.
                showWindow = true;
            }
        }
    }

    public double getXnt()
    {
        return xnt;
    }

    /// <summary>
    /// Draws the results window only after Update has stopped, computing the final values on its
    /// first call.
    /// </summary>
    private void OnGUI()
    {
        if (showWindow)
        {
            if (firstShow)
            {
                updateWindowVars();
                firstShow = false;
            }

            //Stop the clock
            Time.timeScale = 0;
            // GUI.Window calls doMyWindow with window id 0 to draw the contents.
            GUI.Window(0, new Rect(20, 20, 700, 400), doMyWindow, "my Window");
            
        }
    }

    private void doMyWindow(int windowID)
    {
        GUI.Label(new Rect(10, 20, 1000, 200), "RTM: " + finalRtm.ToString());
        GUI.Label(new Rect(10, 50, 1000, 200), "XNC: " + totalXnc.ToString());
        GUI.Label(new Rect(10, 80, 1000, 200), "Time: " + totalTime.ToString());
        GUI.Label(new Rect(10, 110, 1000, 200), "Current Score: " + score.ToString());
        GUI.Label(new Rect(10, 140, 1000, 200), "Max Score: " + maxScore.ToString());
        GUI.Label(new Rect(10, 170, 1000, 200), "Saved file path: " + Application.dataPath + "/Results");
        if(GUI.Button(new Rect(10, 200, 100, 20), "Save"))
        {
            // Writes results only if the score qualifies, then returns to the start scene.
            saveResults();
            SceneManager.LoadScene("StartScene");
        }

        if (GUI.Button(new Rect(10, 230, 100, 20), "Cancel"))
        {
            SceneManager.LoadScene("StartScene");
        }

    }

    private double getScore(double XNC, double RTM, double time)
    {
        // Sum of |XNC|/100, final range and seconds elapsed; for example XNC 500, RTM 50 and 12 s
        // give 5+50+12 = 67.
        return Math.Abs(XNC)/100 + RTM + time;
    }

    private void getMaxScore()
    {
        string tempPath = "max_score";
        string path = Application.dataPath + "/Results/" + tempPath;
        // With no saved file the maximum is 0, so any score of 0 or more qualifies.
        if (!File.Exists(path))
        {
            maxScore = 0;
        }
        else
        {
            // Reads only the first line; Double.Parse throws if it is not a number.
            StreamReader reader = new StreamReader(path);
            maxScore = Double.Parse(reader.ReadLine());
            reader.Close();
        }
    }

    private void updateWindowVars()
    {
        int size = list.Count;

        totalTime = (DateTime.Now - t0).TotalSeconds;
        // Parses back the rtm string that Update wrote into column 7 of the last row.
        finalRtm = Double.Parse(list[size - 1][7]);
        score = getScore(totalXnc, finalRtm, totalTime);

        getMaxScore();
    }

    /// <summary>
    /// Used to save csv results and running score at end ot simulation.
    /// </summary>
    public void saveResults()
    {
        // Returns without writing when the score is below the saved maximum.
        if (score < maxScore)
        {
            return;
        }

        DirectoryInfo directoryInfo = new DirectoryInfo(Application.dataPath + "/Results/");
        directoryInfo.Create();
        // Empties Results first, so the folder holds only the newest CSV and max_score.
        foreach (FileInfo file in directoryInfo.GetFiles()) file.Delete();

        maxScore = score;
        string csvName = DateTime.Now.ToString("dd-MM-yyyy-HHmmss");
        //Now write out to csv file
        string tempPath = csvName + ".csv";
        string path = Application.dataPath + "/Results/" + tempPath;
        string delimeter = ",";

        // Replaces the comma with the current culture's list separator, which is ";" in many
        // cultures.
        delimeter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        StringBuilder sb = new StringBuilder();
        int length = list.Count;
        Debug.Log("length of list: " + length);
        for (int i = 0; i < length; i++)
        {
            sb.AppendLine(string.Join(delimeter, list[i]));
        }

        // Opens in append mode; the file name carries a seconds timestamp and the folder was just
        // emptied.
        StreamWriter writer = new StreamWriter(path, true);
        writer.WriteLine(sb);
        writer.Close();

        //Write max_score to csv file
        tempPath = "max_score";
        path = Application.dataPath + "/Results/" + tempPath;

        writer = new StreamWriter(path);
        writer.WriteLine(maxScore.ToString());
        writer.Close();
    }

    /// <summary>
    /// Performs all the location adjustments for missile and target.
    /// This guidance mechanism replaces the Calculator.cs file.
    /// </summary>
    private void guidanceSimulation3()
    {
        // One semi-implicit Euler step per frame of fixedDeltaTime. The missile velocity is first
        // reset to the lead-angle collision course, then the guidance acceleration is added. beta
        // is used in radians here.
        vt1 = -vt*Math.Cos(beta);
		vt2 = vt*Math.Sin(beta);
        he = hedeg/57.3;
        rtm1 = rt1 - rm1;
        rtm2 = rt2 - rm2;
        rtm = Math.Sqrt(rtm1*rtm1 + rtm2*rtm2);
        xlam = Math.Atan2(rtm2,rtm1);
        xlead = Math.Asin(vt*Math.Sin(beta+xlam)/vm);
        thet = xlam+xlead;
        vm1 = vm*Math.Cos(thet+he);
        vm2 = vm*Math.Sin(thet+he);
        vtm1 = vt1-vm1;
        vtm2 = vt2-vm2;
        vc = -(rtm1*vtm1 + rtm2*vtm2)/rtm;

        // Proportional navigation: xnp times vc times the line-of-sight rate.
        xlamd = (rtm1*vtm2-rtm2*vtm1)/(rtm*rtm);
        // Commanded acceleration is applied perpendicular to the line of sight through am1 and
        // am2.
        xnc = xnp*vc*xlamd;
        am1 = -xnc*Math.Sin(xlam);
        am2 = xnc*Math.Cos(xlam);
        betad = xnt/vt;
        beta = beta + Time.fixedDeltaTime*betad;
        // Velocity is updated before position, so the new velocity moves the rocket in the same
        // step.
        vm1 = vm1 + Time.fixedDeltaTime*am1;
        vm2 = vm2 + Time.fixedDeltaTime*am2;
        rm1 = rm1 + Time.fixedDeltaTime*vm1;
        rm2 = rm2 + Time.fixedDeltaTime*vm2;
    }

    /// <summary>
    /// Aligns rocket to plane based on their locations.
    /// </summary>
    /// <returns></returns>
    private double adjustRocketrotation()
    {
        double angle = Math.Atan2(rt2 - rm2, rt1 - rm1);
        // Maps Atan2's (-π, π] output to [0°, 360°): a target straight below gives -90° + 360° =
        // 270°, and the method returns 90°.
        if (angle > -Math.PI && angle < 0)
        {
            angle = angle * 180 / Math.PI;
            angle += 360;
        }
        else
        {
            angle = angle * 180 / Math.PI;
        }

        // Flips the direction of rotation; an angle of 0 returns 360.
        return 360 - angle;
    }

    public void adjustCamera()
    {
        // Looks up the camera by name on every call.
        GameObject camera = GameObject.Find("Main Camera");

        // The camera starts following once the plane passes left of, or above, the camera centre.
        if (plane.transform.position.x <= camera.transform.position.x)
        {
            cameraMoveX = true;
        }
        if (plane.transform.position.y >= camera.transform.position.y)
        {
            cameraMoveY = true;
        }

        if (cameraMoveX)
        {
            camera.transform.position = new Vector3(plane.transform.position.x, camera.transform.position.y, camera.transform.position.z);
        }

        if (cameraMoveY)
        {
            camera.transform.position = new Vector3(camera.transform.position.x, plane.transform.position.y, camera.transform.position.z);
        }

    }
}
