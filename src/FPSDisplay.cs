/*
 * Shows an averaged frame rate in the Text on the same object. It refreshes every updateInterval
 * seconds and colours the text by speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    public float updateInterval = 0.5f;
    Text txtFPS;

    private float accum; // FPS accumulated over the interval
    private int frames; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    void Start()
    {
        txtFPS = GetComponent<Text>();
        timeleft = updateInterval;

        txtFPS.fontSize = 40;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instant rate. At 60 frames per second with timeScale 1 that is about
        // 60 per frame, so after 0.5 s about 30 frames give accum 1800 and an average of 60.
        accum += ((Time.timeScale) / Time.deltaTime);
        ++frames;

        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            txtFPS.text = format;

            // Below 10 the text is red, from 10 up to 30 it is yellow, and from 30 up it is white.
            if (fps < 10)
                txtFPS.color = Color.red;
            else if (fps < 30)
                txtFPS.color = Color.yellow;
            else
                txtFPS.color = Color.white;

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
