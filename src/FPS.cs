/*
 * Shows a debug overlay on a camera. Update averages the frame rate over updateInterval seconds
 * and tracks the lowest average. Stopwatches time the render span and parts of the frame. OnGUI
 * draws the rate and two buttons that set the camera's far clip plane to 100 or 500. SendData
 * builds a timing string every 0.3 seconds, starting 2 seconds in.
 */
using System.Diagnostics;

using UnityEngine;

public class FPS : MonoBehaviour
{
    // debug stats
    public float timerRend;
    public float timerTemp;
    public float timerScr;
    float timerScrTemp;

    public float updateInterval = 0.5f;
    public string format = string.Empty;

    // fps
    float accum;
    int frames;
    float timeleft;
    float fps;

    // perf CPU vs. GPU
    string perfStr = string.Empty;
    Stopwatch sWatch = new Stopwatch();
    Stopwatch sWatchScr = new Stopwatch();

    public float minFPS = 30;
    string minFpsStr = string.Empty;

    void Start()
    {
        sWatch.Start();
        sWatchScr.Start();

        InvokeRepeating("SendData", 2, .3f);
    }

    void SendData()
    {
        perfStr = "R " + (timerRend / 30f).ToString("F3") + " ms / S " + (timerScr / fps).ToString("F3") + " ms" + " - ";
    }

    void OnPreCull()
    {
        timerTemp = sWatch.ElapsedMilliseconds;
    }

    void OnPostRender()
    {
        timerRend = sWatch.ElapsedMilliseconds - timerTemp;
    }

    void Update()
    {
        timerScr = sWatchScr.ElapsedMilliseconds - timerScrTemp;
        timerScrTemp = sWatchScr.ElapsedMilliseconds;

        // FPS counter
        timeleft -= Time.deltaTime;
        // Sums the per-frame rates scaled by timeScale; e.g. 0.02 s frames at scale 1 add 50 each.
        // The result is a mean of per-frame rates, not frames divided by elapsed time.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Debug FPS
        if (timeleft <= 0.0)
        {
            fps = accum / frames;
            format = System.String.Format("{0:F2} FPS", fps);

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;

            // minFPS starts at 30, so the minimum shown stays blank until an average drops below
            // 30.
            if (fps < minFPS)
            {
                minFPS = fps;
                minFpsStr = System.String.Format("{0:F2}", minFPS);
            }
        }
    }

    void LateUpdate()
    {
        // Measures from the mark set in Update, giving the time between Update and LateUpdate in
        // this frame.
        timerScr = sWatchScr.ElapsedMilliseconds - timerScrTemp;
    }

    void OnDisable()
    {
        sWatch.Reset();
        sWatchScr.Reset();
    }

    void OnGUI()
    {
        GUI.color = Color.black;
        GUI.Label(new Rect(Screen.width - 120, (Screen.height / 2) - 15, 200, 30), format + "(Min - " + minFpsStr + ")");

        if (GUI.Button(new Rect(Screen.width - 70, (Screen.height / 2) + 20, 70, 50), "100м"))
        {
            GetComponent<Camera>().farClipPlane = 100;
        }

        if (GUI.Button(new Rect(Screen.width - 70, (Screen.height / 2) + 90, 70, 50), "500м"))
        {
            GetComponent<Camera>().farClipPlane = 500;
        }
    }
}
