/*
 * Adds up how many seconds the player spends in each of five rooms and reports each room entry to
 * an Actions recorder. Trigger colliders tagged with a room name switch the current room index.
 * Each frame's delta time is then added to that room's timer. A tracker that finds another tracker
 * on start destroys itself; otherwise it persists across scene loads. Pressing L logs every total.
 */
using UnityEngine;

public class RoomTimeTracker : MonoBehaviour
{
    public Actions actionsRecorder;
    class RoomTimer
    {
        public float TimeSpent;
    }

    /// <summary>
    /// Indexed by room: 0 Living Room, 1 Kitchen, 2 Bedroom, 3 Bathroom, 4 Garage, the same order
    /// as the names in PrintRoomTimes.
    /// </summary>
    private RoomTimer[] roomTimers = new RoomTimer[5];
    /// <summary>
    /// -1 keeps Update from timing until Start has created the timers; Start then makes the Living
    /// Room (0) current.
    /// </summary>
    private int lastRoomIndex = -1;

    void Start()
    {
        if (Object.FindObjectsOfType<RoomTimeTracker>().Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject); 
            for (int i = 0; i < roomTimers.Length; i++)
            {
                roomTimers[i] = new RoomTimer();
            }
            lastRoomIndex = 0; 
        }
    }

    void Update()
    {
        if (lastRoomIndex != -1)
        {
            // Time goes to the last room entered, so a room keeps counting until another tagged
            // trigger is entered.
            roomTimers[lastRoomIndex].TimeSpent += Time.deltaTime;
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            PrintRoomTimes();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Living Room"))
        {
            lastRoomIndex = 0;
            actionsRecorder.currentRoom = "Living Room"; 
            actionsRecorder.OnActionTrigger("Room Entry: Living Room");

        }
        else if (other.CompareTag("Kitchen"))
        {
            lastRoomIndex = 1;
            actionsRecorder.currentRoom = "Kitchen";
            actionsRecorder.OnActionTrigger("Room Entry: Kitchen");
        }
        else if (other.CompareTag("Bedroom"))
        {
            lastRoomIndex = 2;
            actionsRecorder.currentRoom = "Bedroom";
            actionsRecorder.OnActionTrigger("Room Entry: Bedroom");
        }
        else if (other.CompareTag("Bathroom"))
        {
            lastRoomIndex = 3;
            actionsRecorder.currentRoom = "Bathroom";
            actionsRecorder.OnActionTrigger("Room Entry: Bathroom");
        }
        else if (other.CompareTag("Garage"))
        {
            lastRoomIndex = 4;
            actionsRecorder.currentRoom = "Garage";
            actionsRecorder.OnActionTrigger("Room Entry: Garage");
        }
    }

    public void PrintRoomTimes()
    {
        string[] roomNames = { "Living Room", "Kitchen", "Bedroom", "Bathroom", "Garage" };

        for (int i = 0; i < roomTimers.Length; i++)
        {
            Debug.Log(string.Format("{0}: {1} seconds", roomNames[i], roomTimers[i].TimeSpent));
        }
    }
}
