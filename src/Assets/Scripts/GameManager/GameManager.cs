using UnityEngine;

// Holds the game's state and runs only the part of the house scene that belongs to it.
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public enum GameState { IntroVideo, Tutorial, Round1, Feedback, BuildKit, Round2, POPUP, Stop }
    public GameState State;

    public GameObject introVideo;
    public GameTutorial gameTutorial;
    public Round1 round1;
    public Feedback feedback;
    public FloodKit floodKit;
    public Round2 round2;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // after round 1 the house scene starts again at the build-kit round
        if (PlayerPrefs.GetInt("Round1Completed") == 1)
        {
            UpdateGameState(GameState.BuildKit);
        }
        else
        {
            UpdateGameState(GameState.IntroVideo);
        }
    }

    public void UpdateGameState(GameState newState)
    {
        State = newState;
        introVideo.SetActive(newState == GameState.IntroVideo);
        gameTutorial.enabled = newState == GameState.Tutorial;
        round1.enabled = newState == GameState.Round1;
        feedback.enabled = newState == GameState.Feedback;
        floodKit.enabled = newState == GameState.BuildKit;
        round2.enabled = newState == GameState.Round2;
    }
}
