/*
 * Returns the current local time as year-month-day and 24-hour hours:minutes:seconds.
 */
using UnityEngine;

public class TimeStamp : MonoBehaviour {
    public string GetTimeStamp() {
        return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
