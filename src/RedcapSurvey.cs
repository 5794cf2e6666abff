using System;

/// <summary>
/// Object class representation of REDCap survey data,
/// It implements the serializable interface so it can be serialized via the PostTestSubmit class.
/// </summary>
[Serializable]
public class RedcapSurvey
{
    // The survey record id
    public string record_id = "3";

    // Survey Data varables
    public string item1;
    public string item2;
    public string believeable;
    public string approachable;
    public string honest;
    public string successful;
    public string qualified;
}
