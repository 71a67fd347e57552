using UnityEngine;

/// <summary>
/// Shows the average frame rate for each update interval.
/// </summary>
public class UI_FPS : MonoBehaviour
{
    public UILabel fpsLabel;
    // compute average FPS and drawcall data every updateInterval
    public float updateInterval = 0.5f;
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    // Use this for initialization
    void Start()
    {
        timeleft = updateInterval;
    }

    // Update is called once per frame
    void Update()
    {
        // Compute fps
        timeleft -= Time.deltaTime;
        // Per-frame rates are averaged rather than frames divided by time. With timeScale 0 this
        // adds zero.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // For example, 30 frames summing to 1800 gives 60.00 FPS.
            float fps = accum / frames;
            fpsLabel.text = string.Format("{0:F2} FPS", fps);
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }

    public void TestJson()
    {
        Equipment oldEquip = new Equipment();
        string data = GameInfoManager.Serialize<Equipment>(oldEquip);
        LogManager.Log((string.IsNullOrEmpty(data)) ? "序列化失败" : "序列化成功，结果：" + data);
        Equipment newEquip = GameInfoManager.Deserialize<Equipment>(null, data);
        LogManager.Log(newEquip == null ? "反序列化失败" : "反序列化成功");
    }
}
