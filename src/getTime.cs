/*
 * Drives a mm:ss label from timeElapse each frame, counting down or up. It stops while paused or
 * while Success reads 100. ResetTime sets the countdown start to the mission's TotalTime, or sets
 * zero when counting up.
 */
using UnityEngine;
using UnityEngine.UI;
public class getTime : MonoBehaviour
{
    public static getTime Instance;
    Text txt;
    public SealedFloat timeElapse;
    public bool CountDown;
    void Awake()
    {
        Instance = this;
        txt = GetComponent<Text>();
    }
    void Update()
    {
        if (EnvironmentGenerator.Instance.Pause || (int)gp.Instance.Success == 100)
            return;
        if ((int)timeElapse < 0)
            return;
        if(CountDown)
            timeElapse -= Time.deltaTime;
        else
            timeElapse += Time.deltaTime;

        // Time is truncated to whole seconds first, so 125.7 shows as 02:05. A countdown stops
        // updating for good once it truncates to -1 or less.
        txt.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt((int)timeElapse / 60), Mathf.FloorToInt((int)timeElapse % 60));
    }
    public void ResetTime()
    {
        if (CountDown)
            timeElapse = initGame.Mission.TotalTime;
        else
            timeElapse = 0;
    }
    void OnDestroy()
    {
        Instance = null;
    }
}
