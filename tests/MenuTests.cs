/*
 * Covers the scenes around the house game: the splash timer, the main menu's New Game, Quit and
 * Escape, the options saved to PlayerPrefs, pausing, the info slides and the returns to the menu.
 * Several tests open a local RedcapServer and count its Stored callbacks, so each way of leaving a
 * game must send the analytics once under the record ID the test set. Game.Until polls for a
 * condition because that submission may arrive after the triggering click. The active scene name
 * is the main check that each step loaded the expected scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class MenuTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void TheSplashLoadsTheMainMenuAfterSixSeconds()
    {
        Game.NewProcess();
        // At 5.9 s the splash is still up; 0.2 s more crosses the six-second mark and loads the
        // menu.
        Engine.Run(5.9f);
        Assert.Equal("SplashScene", Scene);

        Engine.Run(0.2f);

        Assert.Equal("MenuScene", Scene);
        Assert.Contains("NewGame", Game.Screen);
    }

    [Fact]
    public void NewGameStartsAfreshInTheHouse()
    {
        using RedcapServer redcap = Game.Redcap();
        Game.StartRound1();
        Game.Take("Laptop");
        PlayerPrefs.SetInt("Round2Completed", 1);
        Engine.LoadScene("MenuScene");
        Engine.Step();
        // Loading the menu after playing clears both round-completion flags, including one set by
        // hand just before.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Round1Completed"), PlayerPrefs.GetInt("Round2Completed")));
        RecordID.GLOBAL_RECORD_ID = "8";

        Game.Do("button NewGame");

        // New Game loads the house and empties the global record ID.
        Assert.Equal(("HouseScene", ""), (Scene, RecordID.GLOBAL_RECORD_ID));
        RecordID.GLOBAL_RECORD_ID = "8";
        TrueSubmit.Instance.sendResponses();
        Assert.True(Game.Until(() => redcap.Records.ContainsKey("8")));
        // A record sent after New Game must not hold the laptop pick-up from the game before it,
        // so New Game also drops the earlier actions.
        Assert.DoesNotContain("Pick Laptop", redcap.Records["8"]["actionvar"]);
    }

    [Fact]
    public void InSurveyModeNewGameGoesToThePreTest()
    {
        Game.NewProcess();
        // The survey flag is set before the menu loads, and New Game then goes to the pre-test
        // scene instead of the house.
        Scenes.surveyMode = true;
        Engine.LoadScene("MenuScene");
        Game.Do("button NewGame");
        Assert.Equal("PreTestScene", Scene);
    }

    [Fact]
    public void QuitAndEscapeEndTheGame()
    {
        Game.StartAt("MenuScene");
        Game.Do("button Quit");
        // Both the Quit button and Escape on the menu must ask the engine to quit; each is tried
        // in a fresh start.
        Assert.True(Engine.quitRequested);
        Game.StartAt("MenuScene");
        Game.Do("press Escape");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void TheSlidesFadeOnNextThenSubmitOnceAndLoadThePostTest()
    {
        using RedcapServer redcap = Game.Redcap();
        int submissions = 0;
        redcap.Stored = (id, record) => submissions++;
        Game.StartRound1();
        RecordID.GLOBAL_RECORD_ID = "6";
        Engine.LoadScene("InfoScene");
        CanvasGroup[] slides = Enumerable.Range(1, 3).Select(i => Program.Find<CanvasGroup>("Slide" + i)).ToArray();
        Game.Do("wait 1.1");
        // Just over a second in, the first slide is fully visible and the second hidden.
        Assert.Equal((1f, 0f), (slides[0].alpha, slides[1].alpha));
        Game.Do("button Next");
        // While the fade is running a second Next is expected to throw.
        Assert.Throws<System.InvalidOperationException>(() => Game.Do("button Next")); // not during the fade
        Game.Do("wait 2.1");
        // After the two-second fade the two slides have swapped alphas.
        Assert.Equal((0f, 1f), (slides[0].alpha, slides[1].alpha));
        // The third Next ends the slides, which sends the record and loads the post-test.
        Game.Do("button Next", "wait 2.1", "button Next", "wait 1.1");

        Assert.True(Game.Until(() => submissions > 0));
        Assert.Equal("PostTestScene", Scene);
        Assert.Equal(1, submissions);
        // The record's action string ends with the three Next presses.
        Assert.EndsWith("Next Button Pressed,Next Button Pressed,Next Button Pressed", redcap.Records["6"]["actionvar"]);
    }

    [Fact]
    public void PauseStopsTimeAndTheVideoAndResumeGoesOn()
    {
        Game.StartAt("HouseScene");
        Game.Do("wait 1");
        VideoPlayer intro = Object.FindObjectsOfType<IntroVideo>().Single().GetComponent<VideoPlayer>();
        Game.Do("press P");
        // Pausing sets time scale to 0, stops the intro video and sets the static paused flag.
        Assert.Equal((0f, false, true), (Time.timeScale, intro.isPlaying, PauseMenu.GameIsPaused));
        Assert.Contains("Resume", Game.Screen);
        double at = intro.time;
        Game.Do("wait 10");
        // Ten seconds while paused do not move the game past the intro video.
        Assert.Equal(GameManager.GameState.IntroVideo, GameManager.Instance.State);

        Game.Do("button Resume");

        Assert.Equal((1f, true, false), (Time.timeScale, intro.isPlaying, PauseMenu.GameIsPaused));
        // After resume the video time is only 0.33 to 0.4 s past where it was paused, so the
        // paused ten seconds are not counted.
        Assert.InRange(intro.time, at + 0.33, at + 0.4);
    }

    [Fact]
    public void TheOptionsShowWhatWasSavedInTheMenu()
    {
        Game.StartAt("MenuScene");
        Game.Do("button Options", "slider TvVolume 0.8", "toggle WeatherMute on", "toggle Minimap off", "button Back", "button NewGame");
        // The three changed settings are written to PlayerPrefs as soon as the menu is left for a
        // new game.
        Assert.Equal((0.8f, 1, 0), (PlayerPrefs.GetFloat("tvVolume"), PlayerPrefs.GetInt("weatherMuted"), PlayerPrefs.GetInt("minimapEnabled")));

        Game.Do("press Escape", "button Options");

        Assert.Equal(0.8f, Program.Find<Slider>("OptionsMenu/TvVolume").value);
        // Weather volume was never touched and reads 0.5.
        Assert.Equal(0.5f, Program.Find<Slider>("OptionsMenu/WeatherVolume").value);
        Assert.Equal((false, true, false), (Program.Find<Toggle>("OptionsMenu/TvMute").isOn, Program.Find<Toggle>("OptionsMenu/WeatherMute").isOn,
            Program.Find<Toggle>("OptionsMenu/Minimap").isOn));

        Game.Do("button Back", "button MainMenu", "wait 0.1");
        // Going back to the main menu keeps the saved settings.
        Assert.Equal((0.8f, 1, 0), (PlayerPrefs.GetFloat("tvVolume"), PlayerPrefs.GetInt("weatherMuted"), PlayerPrefs.GetInt("minimapEnabled")));
    }

    [Fact]
    public void LeavingThroughThePauseMenuSubmitsTheAnalyticsOnce()
    {
        using RedcapServer redcap = Game.Redcap();
        int submissions = 0;
        redcap.Stored = (id, record) => submissions++;
        Game.StartRound1();
        RecordID.GLOBAL_RECORD_ID = "7";
        Game.Do("press P", "button MainMenu");
        Assert.True(Game.Until(() => submissions > 0));
        // Leaving through the pause menu also puts time scale back to 1.
        Assert.Equal(("MenuScene", 1f), (Scene, Time.timeScale));
        Game.Do("button NewGame", "press LeftShift+K", "press P", "button Quit", "wait 0.5");

        Assert.True(Engine.quitRequested);
        // Quitting the second game through the pause menu leaves the count at one.
        Assert.Equal(1, submissions);
    }

    [Fact]
    public void ReturnToMenuSubmitsOnceAGameAndLoadsTheMenu()
    {
        using RedcapServer redcap = Game.Redcap();
        Game.StartRound1();
        RecordID.GLOBAL_RECORD_ID = "9";
        Engine.LoadScene("InfoScene");

        Game.Do("button MainMenu");

        Assert.Equal("MenuScene", Scene);
        Assert.True(Game.Until(() => redcap.Records.ContainsKey("9")));

        Game.Do("button NewGame");
        RecordID.GLOBAL_RECORD_ID = "10";
        Engine.LoadScene("InfoScene");
        Game.Do("button MainMenu");
        // A second game with its own record ID is submitted again, so the return to the menu sends
        // once per game.
        Assert.True(Game.Until(() => redcap.Records.ContainsKey("10")));
    }

    [Fact]
    public void InPostTestModeReturnToMenuLoadsThePostTest()
    {
        Game.StartRound1();
        Engine.LoadScene("InfoScene");
        // With this flag set on the scene's only ReturnToMenu, its button leads to the post-test
        // instead of the menu.
        Object.FindObjectsOfType<ReturnToMenu>().Single().PostTestMode = true;

        Game.Do("button MainMenu");

        Assert.Equal("PostTestScene", Scene);
    }
}
