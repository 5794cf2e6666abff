/*
 * Process-wide record id string that starts empty; the reset method empties it again.
 */
using UnityEngine;

public static class RecordID
{
    public static string GLOBAL_RECORD_ID = string.Empty;
    
    public static void ResetGlobalRecordID()
    {
        GLOBAL_RECORD_ID = string.Empty;
    }
}
