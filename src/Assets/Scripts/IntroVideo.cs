/*
 * Freezes player movement while the newscast plays and counts its length in seconds, pausing the
 * count while the pause menu is open. Shift+K jumps to the end, and from then on each Update
 * requests the Tutorial state.
 */
using UnityEngine;
using UnityEngine.Video;

public class IntroVideo : MonoBehaviour
{
    public PlayerControl playerControl;
    private float timer = 0f;
    private float lengthOfNewscast;
    public GameObject pauseMenu;
    void Start()
    {
        lengthOfNewscast = (float)GetComponent<VideoPlayer>().length;
        playerControl.pauseMovement = true;
    }
    void Update()
    {
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            if (Input.GetKeyDown(KeyCode.K))
            {
                timer = lengthOfNewscast;
            }
        }

        if (!pauseMenu.activeSelf) {
            timer += Time.deltaTime;
            if (timer >= lengthOfNewscast)
            {
                GameManager.Instance.UpdateGameState(GameManager.GameState.Tutorial);
            }
        }
    }
}
