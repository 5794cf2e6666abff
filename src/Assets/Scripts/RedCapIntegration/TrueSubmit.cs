/*
 * Keeps one analytics record for the whole run, and that record survives scene loads. RecordAction
 * adds each action event under the log-action id that Actions gives. sendResponses stamps the
 * participant's record ID and a timestamp, then starts a coroutine that posts the record to REDCap
 * as a form-encoded import. ResetAnalytics starts a fresh record. Nothing is sent while the record
 * ID is empty.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Web;
using System;
using System.Text;

// Gathers every action the player takes into one AnalyticSurvey and sends it to REDCap under the participant's record.
public class TrueSubmit : MonoBehaviour {
    /// <summary>
    /// AddParameter parses API_PATH plus the form string built so far as one URL, so the trailing
    /// '?' is what puts the parameters in that URL's query.
    /// </summary>
    public string API_PATH = "https://redcap.example/api/?";
    private const string API_TOKEN = "YOUR_API_TOKEN";

    public static TrueSubmit Instance { get; private set; }

    private AnalyticSurvey surveyData = new AnalyticSurvey();
    /// <summary>
    /// The form string is shared by every send. A key added again replaces its old value, so a
    /// second send overwrites each field instead of repeating it.
    /// </summary>
    private string parameters = string.Empty;

    private void Awake() {
        // Only one TrueSubmit lives across the scenes, like Actions
        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this) {
            Destroy(gameObject);
        }
    }

    public void RecordAction(Actions.ActionEvent actionEvent) {
        surveyData.logactionid = Actions.Instance.GetLogActionID();
        surveyData.AddActionEvent(actionEvent, surveyData.logactionid);
    }

    public void ResetAnalytics() {
        surveyData = new AnalyticSurvey();
    }

    public void sendResponses() {
        if (RecordID.GLOBAL_RECORD_ID == string.Empty) {
            Debug.LogError("RecordID.GLOBAL_RECORD_ID is empty. Cannot submit data without a valid record ID.");
            return;
        }
        surveyData.record_id = RecordID.GLOBAL_RECORD_ID;
        surveyData.SetSubmissionTimestamp(Actions.Instance.timeStampRecorder.GetTimeStamp());

        StartCoroutine(HandleSendAnalytics(surveyData));
    }

    private IEnumerator HandleSendAnalytics(AnalyticSurvey survey) {
        using UnityWebRequest request = new UnityWebRequest(API_PATH, "POST");
        request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");

        AddParameter("token", API_TOKEN);
        AddParameter("content", "record");
        AddParameter("format", "json");
        AddParameter("forceAutoNumber", "false");
        // The single record is wrapped in brackets so it goes out as a one-element JSON array of
        // records.
        AddParameter("data", "[" + JsonUtility.ToJson(survey) + "]");
        AddParameter("returnContent", "ids");

        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(parameters));
        request.downloadHandler = new DownloadHandlerBuffer();

        yield return request.SendWebRequest();

        // A failure is only logged, together with REDCap's reply text. Nothing is retried, and
        // surveyData is kept.
        if (request.error != null) {
            Debug.Log("Error in analytics submission: " + request.error);
            Debug.Log("Response from REDCap: " + request.downloadHandler.text);
        }
    }

    private void AddParameter(string paramName, string paramValue) {
        var nameValueCollection = HttpUtility.ParseQueryString(new UriBuilder(API_PATH + parameters).Query);
        nameValueCollection[paramName] = paramValue;
        parameters = nameValueCollection.ToString();
    }
}
