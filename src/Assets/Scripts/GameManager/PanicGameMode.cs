using UnityEngine;
using UnityEngine.SceneManagement;

public class PanicGameMode : MonoBehaviour
{
    public bool running = true;

    public float timeLeft;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!running)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                SceneManager.LoadScene(0);
            }
            return;
        }
        if(Input.GetKeyDown(KeyCode.Backspace))
        {
            running = false;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            timeLeft = 0.0f;
            running = false;
        }
    }
}
