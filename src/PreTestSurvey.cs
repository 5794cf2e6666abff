/*
 * Serializable holder for pre-test survey answers; SetRecordID fills in the record id after
 * construction.
 */
using System;
using UnityEngine;

[Serializable]
public class PreTestSurvey
{
    public string record_id;
    public string pretestyesno;
    public string pretestopenended_1;
    public string pretestopenended_2;
    public string pretestopenended_3;

    public void SetRecordID(string id)
    {
        record_id = id;
    }
}
