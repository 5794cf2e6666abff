/*
 * Simulates a sink that fills and then drains by itself. Interact toggles the stream and sound,
 * and Update raises the water over about five seconds and then lowers it again. Interaction stops
 * after two completed fills.
 */
using UnityEngine;

public class Sink : MonoBehaviour, IInteractable
{
    public GameObject stream;
    public GameObject water;
    public AudioClip sinkFillingSound;

    private bool sinkOn;
    private bool sinkFull;
    private int runCount;
    public Actions actionsRecorder;

    Vector3 start;
    Vector3 end;
    float timer;
    private AudioSource source;

    public void Interact(Transform interactor)
    {
        // runCount goes up once per completed fill, so the first two fills are allowed and later
        // clicks are refused.
        if (runCount > 1)
        {
            return;
        }

        // Clicks are ignored while the water drains, and Update clears sinkFull once the water is
        // back down.
        if (sinkFull)
        {
            return;
        }

        sinkOn = !sinkOn;
        stream.SetActive(sinkOn);
        // The water stays visible even when turned off mid-fill, and the timer is kept, so turning
        // the tap on again resumes from the same level.
        water.SetActive(true);
        if (sinkOn)
        {
            source.PlayOneShot(sinkFillingSound);
            actionsRecorder.OnActionTrigger("Sink Turned On");
        }
        else
        {
            source.Stop();
            actionsRecorder.OnActionTrigger("Sink Turned Off");
        }
    }

    public string[] UITooltip()
    {
        string result = "";
        if (runCount <= 1)
        {
            if (!sinkFull)
            {
                if (sinkOn)
                {
                    result = "Click to turn off the sink.";
                }
                else
                {
                    result = "Click to turn on the sink.";
                }
            }
        }
        return new string[] { "", result };
    }

    private void Start()
    {
        stream.SetActive(false);
        water.SetActive(false);
        start = water.transform.position;
        end = water.transform.position;
        end.y += 0.15f;
        source = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (!sinkOn)
        {
            return;
        }

        // At 0.2 per second the timer reaches 1 after 5 seconds, for both the fill and the drain.
        timer += Time.deltaTime * 0.2f;
        if (sinkFull)
        {
            water.transform.position = Vector3.Lerp(end, start, timer);
            if (timer >= 1)
            {
                sinkOn = false;
                sinkFull = false;
                water.SetActive(false);
                timer = 0;
            }
        }
        else
        {
            water.transform.position = Vector3.Lerp(start, end, timer);
            if (timer >= 1)
            {
                // sinkOn stays true here, so the following frames drain the sink without another
                // click.
                sinkFull = true;
                source.Stop();
                runCount++;
                stream.SetActive(false);
                timer = 0;
            }
        }


    }
}
