/*
 * Keeps one persistent object that counts total play time in seconds and logs that total to the
 * console when J is pressed. Start keeps the first copy across scene loads and destroys any extra
 * copy. Entering a tagged room trigger records which room was last entered, but every room adds to
 * the same single total.
 */
using UnityEngine;

public class PlayTimeTR : MonoBehaviour
{
    private RoomTimer roomTimer = new RoomTimer();
    /// <summary>
    /// -1 means timing has not started; Update adds time only when this is not -1, and only the
    /// kept copy sets it to 0 in Start.
    /// </summary>
    private int lastRoomIndex = -1;

    // Start is called before the first frame update
    void Start()
    {
        if (FindObjectsOfType<PlayTimeTR>().Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            roomTimer = new RoomTimer();
            lastRoomIndex = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (lastRoomIndex != -1)
        {
            // Each frame adds its elapsed seconds, so 60 frames of about 0.0167 s add about one
            // second.
            roomTimer.TimeSpent += Time.deltaTime;
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            PrintPlayTime();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Tags map to indices 0 to 4; a collider with none of these tags leaves the last index
        // unchanged.
        if (other.CompareTag("Living Room"))
        {
            lastRoomIndex = 0;
        }
        else if (other.CompareTag("Kitchen"))
        {
            lastRoomIndex = 1;
        }
        else if (other.CompareTag("Bedroom"))
        {
            lastRoomIndex = 2;
        }
        else if (other.CompareTag("Bathroom"))
        {
            lastRoomIndex = 3;
        }
        else if (other.CompareTag("Garage"))
        {
            lastRoomIndex = 4;
        }
    }

    public void PrintPlayTime()
    {
        Debug.Log(string.Format("{0} seconds in total", roomTimer.TimeSpent));
    }

    private class RoomTimer
    {
        public float TimeSpent;
    }
}
