/*
 * Update sums per-frame rates and sets fps once the interval runs out. FixedUpdate samples fps
 * every physics step and logs the mean of each 20 samples through DebugConsole.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum = 0;
    private int frames = 0;
    private float timeleft;
    public float fps = 0;
    private float total_fps = 0;
    private int count = 0;

    void Start()
    {
        timeleft = updateInterval;

    }

    void FixedUpdate()
    {
        total_fps += fps;
        count++;
        if (count >= 20)
        {
            count = count - 20;
            // Logs the mean of the last 20 fixed-step samples of fps.
            DebugConsole.Log(total_fps / 20);
            total_fps = 0;
        }

    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instant rate: timeScale 1 and deltaTime 0.02 add 50. accum and
        // frames are never reset, so fps averages every frame since Start.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update fps
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            fps = (accum / frames);
            string temp = string.Format("{0:F2} FPS", fps);
        }

    }

}
