/*
 * Flushes on each click while no sound is playing. The first two clicks flush, the third plays a
 * clog sound, and every later click only logs a clog.
 */
using UnityEngine;

public class Toilet : MonoBehaviour, IInteractable
{
    public AudioClip flushSound;
    public AudioClip cloggedSound;
    private AudioSource source;
    private int flushes;
    public Actions actionsRecorder;

    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    public void Interact(Transform interactor)
    {
        // Clicks made during playback are ignored entirely and do not count toward flushes.
        if (!source.isPlaying)
        {
            if (flushes <= 1)
            {
                source.PlayOneShot(flushSound);
                actionsRecorder.OnActionTrigger("Toilet Flushed");
            }
            else
            {
                if (flushes == 2)
                {
                    source.PlayOneShot(cloggedSound);
                }
                actionsRecorder.OnActionTrigger("Toilet Clogged");
            }
            flushes += 1;
        }
    }

    public string[] UITooltip()
    {
        string result = source.isPlaying ? "" : "Click to flush the toilet.";
        return new string[] { "", result };
    }
}
