/*
 * Collects post-test answers into a PostTestSurvey record and posts it as a form-encoded request
 * to a REDCap API. sendResponses first requires the global record ID, then copies each question's
 * response into the PostTestSurvey field whose name matches its REDCAP_VAR_NAME, found by
 * reflection. It then starts HandleSendPostTest, which builds the body with AddParameter, sends it
 * and logs any error. AddParameter and the request body share the parameters string.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System;
using System.Linq;
using System.Reflection;
using System.Text;

public class PostTestSubmit : MonoBehaviour {
    public string API_PATH = "https://survey.example/api/?";
    private const string API_TOKEN = "YOUR_API_TOKEN"; 

    public List<Questions> postTestQuestions;
    private string parameters = string.Empty;
    private bool forceAutoNumber = false;
    private int recordCount = 3; //Testing value. Value range [1, infinity]

    public bool UseGlobalRecordID = true; // Set this to false if you don't want to use the global record ID

    void Start() {

    }
    public void sendResponses() {
        PostTestSurvey surveyData = new PostTestSurvey();

        // A non-empty global record ID is required; when UseGlobalRecordID is false, the else
        // branch also logs the error and returns, so nothing is sent.
        if (UseGlobalRecordID && RecordID.GLOBAL_RECORD_ID != string.Empty) {
            surveyData.record_id = RecordID.GLOBAL_RECORD_ID;
        }

        else {
            Debug.LogError("RecordID.GLOBAL_RECORD_ID is empty. Cannot submit data without a valid record ID.");
            return; // Stop the method execution if the record ID is empty
        }

        //create dictionary to streamline data assignment
        FieldInfo[] fields = typeof(PostTestSurvey).GetFields();

        foreach (Questions question in postTestQuestions) {
            if (question.format == QuestionFormat.MultipleToggle) {
                foreach (FieldInfo field in fields) {
                    if (field.Name.Length >= 4)
                    {
                        // Each option of a multiple-toggle question has its own field: dropping
                        // the last four characters gives the variable name, and the final
                        // character is read as the option digit, so a field named q1___2 matches
                        // q1 and gets the second comma-separated response.
                        if (question.REDCAP_VAR_NAME.Equals(field.Name.Substring(0, field.Name.Length - 4))) {
                            int option = field.Name[field.Name.Length - 1] - '0';
                            string[] responses = question.getResponse().Split(',');
                            field.SetValue(surveyData, responses[option-1]);
                        }
                    }
                }
            }
            else {
                foreach (FieldInfo field in fields) {
                    // Other formats copy the whole response into the field whose name equals the
                    // variable name exactly.
                    if (question.REDCAP_VAR_NAME.Equals(field.Name)) {
                        field.SetValue(surveyData, question.getResponse());
                    }
                }
            }
        }


        StartCoroutine(HandleSendPostTest(surveyData));
    }

    private IEnumerator HandleSendPostTest(PostTestSurvey surveyData) {
        using UnityWebRequest request = new UnityWebRequest(API_PATH, "POST");
        request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");

        AddParameter("token", API_TOKEN);
        AddParameter("content", "record");
        AddParameter("format", "json");
        AddParameter("forceAutoNumber", forceAutoNumber.ToString().ToLower());
        // The record goes in a one-element JSON array built from the survey's serializable fields.
        AddParameter("data", "[" + JsonUtility.ToJson(surveyData) + "]");
        AddParameter("returnContent", "ids");

        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(parameters));
        request.downloadHandler = new DownloadHandlerBuffer();

        Debug.Log("Request Parameters: " + parameters.Replace(API_TOKEN, "***")); //testing string

        yield return request.SendWebRequest();

        if (request.error != null) {
            Debug.Log("Error in PreTest submission: " + request.error);
            Debug.Log("Response from REDCap: " + request.downloadHandler.text);
        }
    }

    private void AddParameter(string paramName, string paramValue) {
        // Each call parses the parameters built so far as a query string, sets or replaces one
        // key, and serializes the result back, which URL-encodes the value.
        var finalURI = new UriBuilder(API_PATH + parameters);
        var nameValueCollection = HttpUtility.ParseQueryString(finalURI.Query);
        nameValueCollection[paramName] = paramValue;
        parameters = nameValueCollection.ToString();
    }
}
