/// <summary>
/// Holds one participant's post-test answers as string fields, each null until filled, with a
/// record identifier set through SetRecordID.
/// </summary>
[System.Serializable]
public class PostTestSurvey {
    public string record_id;

    /// <summary>
    /// Three open-ended free-text answers.
    /// </summary>
    public string posttestopenended_1 = null;
    public string posttestopenended_2 = null;
    public string posttestopenended_3 = null;

    /// <summary>
    /// Thirty-two Likert answers, numbered likert1 to likert32 and kept as strings rather than
    /// numbers.
    /// </summary>
    public string likert1 = null;
    public string likert2 = null;
    public string likert3 = null;
    public string likert4 = null;
    public string likert5 = null;
    public string likert6 = null;
    public string likert7 = null;
    public string likert8 = null;
    public string likert9 = null;
    public string likert10 = null;
    public string likert11 = null;
    public string likert12 = null;
    public string likert13 = null;
    public string likert14 = null;
    public string likert15 = null;
    public string likert16 = null;
    public string likert17 = null;
    public string likert18 = null;
    public string likert19 = null;
    public string likert20 = null;
    public string likert21 = null;
    public string likert22 = null;
    public string likert23 = null;
    public string likert24 = null;
    public string likert25 = null;
    public string likert26 = null;
    public string likert27 = null;
    public string likert28 = null;
    public string likert29 = null;
    public string likert30 = null;
    public string likert31 = null;
    public string likert32 = null;

    public string posttestdemographic1 = null;
    
    /// <summary>
    /// Three dropdown answers; the first has no numeric suffix while the others use _2 and _3.
    /// </summary>
    public string posttestdropdown = null;
    public string posttestdropdown_2 = null;
    public string posttestdropdown_3 = null;

    /// <summary>
    /// Three yes/no answers, also stored as strings.
    /// </summary>
    public string posttestyesno1 = null;
    public string posttestyesno2 = null;
    public string posttestyesno3 = null;

    public void SetRecordID(string id) {
        record_id = id;
    }
}
