/*
 * Opens and closes a door by playing two animation clips on doorObject, both sped to twice normal
 * speed in Start. Interact ignores clicks while a clip plays or when canOpen is false, plays the
 * open sound as opening starts, and flips doorOpen right away. The close sound comes from Update
 * instead: while the door is closed, it tracks whether the animation was playing last frame and
 * plays doorClosed on the frame the close clip stops. The tooltip is empty while animating or when
 * the door cannot open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Door : MonoBehaviour, IInteractable
{
    public GameObject doorObject;
    public bool doorOpen;
    public AudioClip doorOpened;
    public AudioClip doorClosed;

    public bool canOpen = true;
    private Animation anim;
    private AudioSource src;

    bool animPlayingLastFrame;

    private void Start()
    {
        anim = doorObject.GetComponent<Animation>();
        anim["Door_Open"].speed = 2;//Back to 1 to restore for all
        anim["Door_Close"].speed = 2;//same here
        src = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (doorOpen)
        {
            return;
        }

        // This fires on the frame a clip has just stopped. Frames are skipped while doorOpen is
        // true, so only the end of a close reaches here.
        if (!anim.isPlaying && animPlayingLastFrame)
        {
            src.PlayOneShot(doorClosed);
        }
        animPlayingLastFrame = anim.isPlaying;
    }

    public void Interact(Transform interactor)
    {

        if (anim.isPlaying || !canOpen)
        {
            return;
        }
        if (!doorOpen)
        {
            anim.Play("Door_Open");
            src.PlayOneShot(doorOpened);
        }
        else
        {
            anim.Play("Door_Close");
        }
        // Flipping the flag at click time lets Update start tracking as soon as the close clip
        // begins.
        doorOpen = !doorOpen;
    }

    public string[] UITooltip()
    {
        string[] result = { "", "" };
        if (anim.isPlaying)
        {
            return result;
        }

        if (canOpen)
        {
            if (doorOpen)
            {
                result[1] = "<color=white>Click to close the door.</color>";
            }
            else
            {
                result[1] = "<color=white>Click to open the door.</color>";
            }

            return result;
        }


        // A door with canOpen false gives two empty strings, so no prompt is shown.
        return result;
    }
}
