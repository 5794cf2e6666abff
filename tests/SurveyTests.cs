/*
 * Plays the survey flow through Game.Do command strings against the server that Game.Redcap
 * returns, whose Records map each record id to its fields, then checks what reached Records and
 * which scene is active. The game's record id is held in RecordID.GLOBAL_RECORD_ID. Game.Until is
 * asserted true to wait for results that arrive after a scene changes, and each server is disposed
 * by its using.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SurveyTests
{
    /// <summary>
    /// Answers all four pre-test questions; the "No" toggle is expected to arrive in the record as
    /// "0".
    /// </summary>
    static void AnswerPreTest() => Game.Do("toggle pretestyesno/No", "input pretestopenended_1 water and food",
        "input pretestopenended_2 my aunt's house", "input pretestopenended_3 my neighbour");

    [Fact]
    public void EachSurveyGamesPreTestAnswersReachRedcapAndTheReturnedIdBecomesTheRecordId()
    {
        using RedcapServer redcap = Game.Redcap();
        // Seeding record 1 makes the first new record expected as 2 and the second run's as 3.
        redcap.Records["1"] = new Dictionary<string, string> { ["record_id"] = "1" };
        Game.NewProcess();
        // Survey mode is switched on before the menu loads; with it, NewGame leads to the pre-test
        // questions answered next.
        Scenes.surveyMode = true;
        Engine.LoadScene("MenuScene");
        Game.Do("button NewGame");
        AnswerPreTest();

        Game.Do("button Continue");

        // The id starts empty, so the test waits until it is filled before reading the record.
        Assert.True(Game.Until(() => RecordID.GLOBAL_RECORD_ID != ""));
        Assert.Equal("2", RecordID.GLOBAL_RECORD_ID);
        Dictionary<string, string> record = redcap.Records["2"];
        Assert.Equal(("0", "water and food", "my aunt's house", "my neighbour"),
            (record["pretestyesno"], record["pretestopenended_1"], record["pretestopenended_2"], record["pretestopenended_3"]));
        Assert.Equal("HouseScene", SceneManager.GetActiveScene().name);

        // Pausing and going back to the menu starts a second run; expecting id 3 shows each run
        // gets a new record instead of reusing 2.
        Game.Do("press P", "button MainMenu", "button NewGame");
        AnswerPreTest();
        Game.Do("button Continue");

        Assert.True(Game.Until(() => RecordID.GLOBAL_RECORD_ID == "3"));
        Assert.Equal("my neighbour", redcap.Records["3"]["pretestopenended_3"]);
    }

    [Fact]
    public void AnUnansweredPreTestQuestionShowsThePopupAndSendsNothing()
    {
        using RedcapServer redcap = Game.Redcap();
        Game.StartAt("PreTestScene");
        // Only the open questions are answered; the yes/no toggle is left unset.
        Game.Do("input pretestopenended_1 water", "input pretestopenended_2 aunt", "input pretestopenended_3 neighbour");

        // The half-second wait gives any send time to happen, so the empty Records below means
        // nothing was sent.
        Game.Do("button Continue", "wait 0.5");

        Assert.Contains("Please answer all questions before continuing.", Game.Screen);
        Assert.Empty(redcap.Records);
        Assert.Equal("PreTestScene", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Fills the post-test over two pages: "Strongly agree" is expected as "5", "Yes" as "1" and
    /// dropdown index 2 as "2".
    /// </summary>
    static void AnswerPostTest() => Game.Do("input posttestopenended_1 to leave early", "toggle likert1/Strongly agree", "button Next",
        "toggle posttestyesno1/Yes", "dropdown posttestdropdown 2", "input posttestopenended_2 more rooms");

    [Fact]
    public void PostTestAnswersReachTheSameRecord()
    {
        using RedcapServer redcap = Game.Redcap();
        // The record already holds a pre-test answer, so the check below shows the post-test adds
        // its fields and leaves pretestyesno at "1".
        redcap.Records["4"] = new Dictionary<string, string> { ["record_id"] = "4", ["pretestyesno"] = "1" };
        Game.StartAt("PostTestScene");
        RecordID.GLOBAL_RECORD_ID = "4";
        AnswerPostTest();

        Game.Do("button Next");

        // Waits until a post-test field appears in record 4.
        Assert.True(Game.Until(() => redcap.Records["4"].ContainsKey("likert1")));
        Dictionary<string, string> record = redcap.Records["4"];
        Assert.Equal(("1", "to leave early", "5", "1", "2", "more rooms"), (record["pretestyesno"], record["posttestopenended_1"],
            record["likert1"], record["posttestyesno1"], record["posttestdropdown"], record["posttestopenended_2"]));
        // A single record shows the post-test updated 4 rather than creating another.
        Assert.Single(redcap.Records);
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithNoRecordIdThePostTestSendsNothing()
    {
        using RedcapServer redcap = Game.Redcap();
        Game.StartAt("PostTestScene");
        AnswerPostTest();

        Game.Do("button Next", "wait 0.5");

        // With no record id the game only logs and still returns to the menu.
        Assert.Contains(Game.Log, l => l.Contains("GLOBAL_RECORD_ID is empty"));
        Assert.Empty(redcap.Records);
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ThePlayersActionsReachTheirRecordAsCommaJoinedLists()
    {
        using RedcapServer redcap = Game.Redcap();
        Game.StartRound1();
        Engine.LoadScene("HouseScene"); // the house again, as for the build-kit round: the first house's log is kept
        Game.Do("press LeftShift+K");
        Game.Round(GameManager.GameState.Round1);
        RecordID.GLOBAL_RECORD_ID = "5";
        // Clears earlier analytics so only the two takes below are sent; logged keeps the action
        // id counter from before them.
        TrueSubmit.Instance.ResetAnalytics();
        int logged = Actions.Instance.GetLogActionID();
        Game.Take("Laptop");
        Game.Take("Canned Food");

        TrueSubmit.Instance.sendResponses();

        Assert.True(Game.Until(() => redcap.Records.ContainsKey("5")));
        Dictionary<string, string> record = redcap.Records["5"];
        // Each field is a comma-joined list with one entry per action, in order: the kitchen entry
        // falls between the two picks.
        Assert.Equal("Pick Laptop,Room Entry: Kitchen,Pick Canned Food", record["actionvar"]);
        Assert.Equal("Living Room,Kitchen,Kitchen", record["currentroom"]);
        Assert.Equal(3, record["actiontime"].Split(',').Length);
        // The counter is expected three past its earlier value, e.g. 7 if it was 4.
        Assert.Equal((logged + 3).ToString(), record["logactionid"]);
        Assert.Contains("in the Kitchen", Game.Screen);
        // The timestamp is expected in the form yyyy-MM-dd HH:mm:ss.
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", record["timestamp"]);
    }
}
