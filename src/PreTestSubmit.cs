/*
 * Gathers answers from a list of Questions into a PreTestSurvey object by matching each question's
 * REDCap variable name to a field of that object through reflection. It then posts the object as a
 * form-encoded REDCap record import in a coroutine. The returned record id goes into
 * RecordID.GLOBAL_RECORD_ID. When UseGlobalRecordID is set, later sends reuse that id instead of
 * asking the server to auto-number.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;
using System.Reflection;
using System;

using System.Collections.Specialized;
using UnityEngine.EventSystems;

public class PreTestSubmit : MonoBehaviour
{
    public string API_PATH = "https://redcap.example/api/?";
    private const string API_TOKEN = "YOUR_API_TOKEN";
    public List<Questions> preTestQuestions;

    public bool UseGlobalRecordID = true; // Set this to True to use GlobalRecordID

    private int recordCount = 3;


    //API send variables
    private string parameters = string.Empty;
    /// <summary>
    /// Set by sendResponses before the coroutine reads it; true makes REDCap assign a new record
    /// number in place of the sent id "1".
    /// </summary>
    private bool forceAutoNumber = false;

    void Start()
    {
    }

    public void sendResponses()
    {
        PreTestSurvey surveyData = new PreTestSurvey();

        if (UseGlobalRecordID && RecordID.GLOBAL_RECORD_ID != string.Empty)
        {
            surveyData.record_id = RecordID.GLOBAL_RECORD_ID;
            forceAutoNumber = false;
        }
        else
        {
            surveyData.record_id = "1";
            forceAutoNumber = true;

        }
            

        FieldInfo[] surveyFields = surveyData.GetType().GetFields();

        //Loop through each Question
        foreach (Questions q in preTestQuestions)
        {
            //If its a multitoggle, we need to save each questions separately in the Redcap variables
            if (q.format == QuestionFormat.MultipleToggle)
            {
                foreach (FieldInfo field in surveyFields)
                {

                    // Matches fields named as the variable name plus four characters, the last of
                    // which is a digit. For REDCAP_VAR_NAME "q5", a field "q5___3" gives num 3 and
                    // takes the third entry of a "0,1,0" response, here "0".
                    if (field.Name.Length >= 4 && q.REDCAP_VAR_NAME.Equals(field.Name.Substring(0, field.Name.Length - 4)))
                    {
                        int num = field.Name[field.Name.Length - 1] - '0';

                        string[] responseArray = q.getResponse().Split(',');

                        field.SetValue(surveyData, responseArray[num - 1]);
                            
                    }
                }


            }
            else //If its a normal question format,just save the question variable in the Redcap variable.
            {
                foreach (FieldInfo field in surveyFields)
                {
                    if (q.REDCAP_VAR_NAME.Equals(field.Name))
                    {
                        field.SetValue(surveyData, q.getResponse());
                    }
                }
            }

        }

        // Keeps this object across scene loads so the coroutine can finish after the caller
        // changes scenes, which PreTestValidator does right after calling this.
        DontDestroyOnLoad(gameObject);
        StartCoroutine(HandleSendPreTest(surveyData));
    }

    /// <summary>
    /// Initializes the survey request 
    /// </summary>
    /// <param name="surveyData">PreTestSurvey object that contains the parameters for a survey session record.</param>
    IEnumerator HandleSendPreTest(PreTestSurvey surveyData)
    {   
        using UnityWebRequest request = new UnityWebRequest(API_PATH, "POST");
        request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");

        // Each call rewrites the shared parameters string. That string persists on the object, so
        // a later send reuses it with these keys overwritten.
        AddParameter("token", API_TOKEN);
        AddParameter("content", "record");
        AddParameter("format", "json");
        AddParameter("forceAutoNumber", forceAutoNumber.ToString().ToLower());
        AddParameter("data", "[" + JsonUtility.ToJson(surveyData) + "]");
        AddParameter("returnContent", "ids");
        
        request.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(parameters));
        request.downloadHandler = new DownloadHandlerBuffer();

        // Masks the token in both its URL-encoded and raw forms before logging.
        Debug.Log("Request Parameters: " + parameters.Replace(HttpUtility.UrlEncode(API_TOKEN), "***").Replace(API_TOKEN, "***"));

        yield return request.SendWebRequest();
        if (request.error != null)
        {
            Debug.Log("Error in PreTest submission: " + request.error);
            Debug.Log("Response from REDCap: " + request.downloadHandler.text);
            yield break;
        }

        // Takes the first run of digits in the response as the record id, so ["12"] yields "12".
        // With no digits it stores an empty string, and the next send falls back to
        // auto-numbering.
        string numberString = Regex.Match(request.downloadHandler.text, @"\d+").Value;
        RecordID.GLOBAL_RECORD_ID = numberString;
        Debug.Log("PreTest submission successful. Record ID: " + RecordID.GLOBAL_RECORD_ID);
    }

    /// <summary>
    /// Adds a single request parameter to the list, avoiding duplicate elements.
    /// </summary>
    /// <param name="paramName">Name of the parameter.</param>
    /// <param name="paramValue">Value of the parameter.</param>
    void AddParameter(string paramName, string paramValue)
    {
        // Parses API_PATH plus the current parameters back into a collection, so assigning by key
        // replaces an earlier value instead of adding a duplicate; ToString re-encodes the whole
        // set.
        NameValueCollection filtered = HttpUtility.ParseQueryString(new UriBuilder(API_PATH + parameters).Query);
        filtered[paramName] = paramValue;
        parameters = filtered.ToString();
    }
}
