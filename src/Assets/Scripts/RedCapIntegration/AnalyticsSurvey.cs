/// <summary>
/// Holds one survey record whose action fields collect the names, times and rooms of actions as
/// parallel comma-separated strings, plus a submission timestamp.
/// </summary>
[System.Serializable]
public class AnalyticSurvey {
    public string record_id = null;
    public int logactionid;
    public string actionvar;
    public string actiontime;
    public string currentroom;
    public string timestamp;
    
    public AnalyticSurvey(){
        actionvar = "";
        actiontime = "";
        currentroom = "";
    }

    public void AddActionEvent(Actions.ActionEvent actionEvent, int totalActions){
        // A comma goes in only once actionvar has text, so two actions give "Sit,Open" with
        // matching lists in the other fields; totalActions is not read here.
        if(!string.IsNullOrEmpty(actionvar)) {
            actionvar += ",";
            actiontime += ",";
            currentroom += ",";
        }

        actionvar += actionEvent.actionName;
        actiontime += actionEvent.actionTime;
        currentroom += actionEvent.roomName;
    }   

    public void SetSubmissionTimestamp(string timestamp) {
        this.timestamp = timestamp;
    }
}
