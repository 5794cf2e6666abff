using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives two independent channels: an instant thought bubble and a tutorial panel that types its
/// text out.
/// </summary>
public class Popup : MonoBehaviour
{

    public TextMeshProUGUI tutorialComponent;
    public TextMeshProUGUI dialogueComponent;
    public GameObject thoughtBubble;

    public float textSpeed;

    private Queue<string> messageQueue = new Queue<string>();
    private Coroutine tutorialRoutine, nextMessageRoutine;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AddDialogue(string dialogue, int duration)
    {
        if(dialogueComponent.text != string.Empty)
        {
            dialogueComponent.text = string.Empty;
        }

        StartCoroutine(ShowMessage(dialogue, duration, true));
    }

    public void AddTutorialMessage(string message, int duration)
    {
        // stops the tutorial messages' coroutines only, so that a thought still goes away after its duration
        if (tutorialRoutine != null) StopCoroutine(tutorialRoutine);
        if (nextMessageRoutine != null) StopCoroutine(nextMessageRoutine);
        // The old text has to be cleared first, because the letters are appended to whatever the
        // panel already holds.
        RemoveMessage(false, "");

        tutorialRoutine = StartCoroutine(ShowMessage(message, duration, false));
    }

    private IEnumerator ShowMessage(string message, int duration, bool isSelfDialogue)
    {
        if(isSelfDialogue)
        {
            thoughtBubble.SetActive(true);
            dialogueComponent.text = message;
        }
        else
        {
            GetComponent<Image>().color = new Color(0.1698113f, 0.1698113f, 0.1698113f, 0.6862745f);
            // Types one letter every textSpeed seconds, so 20 letters at 0.05 take one second
            // before the duration wait starts.
            foreach(char letter in message)
            {
                tutorialComponent.text = tutorialComponent.text + letter;
                yield return new WaitForSeconds(textSpeed);
            }
        }
        
        // A duration of zero or less keeps the message until another call replaces or removes it.
        if(duration > 0)
        {
            yield return new WaitForSeconds(duration);
            RemoveMessage(isSelfDialogue, message);
        }
    }

    public void RemoveMessage(bool isSelfDialogue, string message)
    {
        if (isSelfDialogue)
        {
            // Only clears if the bubble still shows this message, so an earlier dialogue's timer
            // cannot erase a newer one.
            if(message == dialogueComponent.text)
            {
                dialogueComponent.text = string.Empty;
                thoughtBubble.SetActive(false);
            }

        }
        else
        {
            tutorialComponent.text = string.Empty;
            GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Appends to the queue, so messages left over from an earlier list are shown first.
    /// </summary>
    public void DisplayTutorialMessagesList(List<string> messageList, int duration)
    {
        // Enqueue each message in the list.
        foreach (string message in messageList)
        {
            messageQueue.Enqueue(message);
        }

        // Display the first message with the specified duration.
        DisplayNextTutorialMessage(duration);
    }

    private void DisplayNextTutorialMessage(int duration)
    {
        if (messageQueue.Count > 0)
        {
            // Get the next message from the queue.
            string nextMessage = messageQueue.Dequeue();

            // Display the next message.
            AddTutorialMessage(nextMessage, duration);

            // Schedule the display of the next message after the current duration.
            nextMessageRoutine = StartCoroutine(WaitAndDisplayNextMessage(duration));
        }
    }

    /// <summary>
    /// This wait runs alongside the typing, so each list message gets duration seconds counted from
    /// its start, typing included.
    /// </summary>
    private IEnumerator WaitAndDisplayNextMessage(int duration)
    {
        yield return new WaitForSeconds(duration);
        DisplayNextTutorialMessage(duration);
    }
}
