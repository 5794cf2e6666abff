using UnityEngine;
using System;
using System.Collections.Generic;

public class Actions : MonoBehaviour
{
    // Define a nested class to store action information
    [Serializable]
    public class ActionEvent
    {
        public string actionName;
        public string actionTime;
        public string roomName;
    }

    // Reference to the TimeStamp script
    public TimeStamp timeStampRecorder;
    public string currentRoom = "Living Room";
    // Private variables
    private List<ActionEvent> actions = new List<ActionEvent>();
    private int logActionID = 0;

    // Singleton instance
    public static Actions Instance { get; private set; }

    private void Awake()
    {
        // Ensure only one instance of the Actions script exists
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
    public void RecordAction(string actionName)
    {
        if (Instance != this)
        {
            Instance.currentRoom = currentRoom;
            Instance.RecordAction(actionName);
            return;
        }
        // Create a new action event
        string actionTime = timeStampRecorder.GetTimeStamp();
        ActionEvent newAction = new ActionEvent()
        {
            actionName = actionName,
            actionTime = actionTime,
            roomName = currentRoom
        };
        actions.Add(newAction);
        logActionID ++;
        
        //Record survey each time an action happens
        TrueSubmit.Instance.RecordAction(newAction);        
    }

    // Method called by UI elements to trigger action recording
    public void OnActionTrigger(string actionName)
    {
        RecordAction(actionName);
    }

    // Method to clear all recorded actions
    public void ClearActions()
    {
        actions.Clear();
    }

    public int GetLogActionID(){
        return logActionID;
    }

    // Method to get the list of recorded actions
    public List<ActionEvent> GetActions()
    {
        // Create a copy of the actions list
        List<ActionEvent> actionsCopy = new List<ActionEvent>(actions);

        // Return the copy of the actions list
        return actionsCopy;
    }
    
    //Method to update current room to detect where the object being used is
    public void UpdateCurrentRoom(string roomName) {
        currentRoom = roomName;
    }
}
