/*
 * Shows a two-card results screen for the items held by InteractableCar.Instance. Start copies
 * that list, tallies it by importance into a star rating, sizes three progress bars and starts a
 * timed reveal. A coroutine shows card 1 at 12 s, then a continue prompt and a 15 s countdown.
 * Update swaps to card 2, which lists the items by category, and finally sends responses and loads
 * a scene chosen from the Round2Completed preference before destroying itself. One elapsed timer
 * gates every stage, with click shortcuts and hard time limits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Feedback : MonoBehaviour
{

    public List<GameObject> Cards;
    public Card1Components card1Components;
    public Card2Components card2Components;
    private List<GrabbableObject> objects = new List<GrabbableObject>();
    /// <summary>
    /// Per-category counts, indexed 0 Important, 1 Useful, 2 Optional. calculateNumStars fills them
    /// once, and the bars, fractions and font sizes read them.
    /// </summary>
    private int[] numItemsByImportance = new int[3];
    /// <summary>
    /// Category totals are the denominators for the bar widths and the shown fractions, so they
    /// must stay above zero.
    /// </summary>
    private int totalNumImportantItems = 19;
    private int totalNumUsefulItems = 8;
    private int totalNumOptionalItems = 17;
    /// <summary>
    /// timer counts seconds since Start and gates every stage; timer1 and timer2 advance only while
    /// the first and second countdowns run.
    /// </summary>
    private float timer = 0f;
    private float timer1 = 0f;
    private float timer2 = 0f;
    private int numStars;
    private Transform highlight;
    private Transform selection;
    private RaycastHit raycastHit;
    /// <summary>
    /// Adds 20 points in calculateNumStars, which runs in Start, so it must be set before then to
    /// change the rating.
    /// </summary>
    public bool callNeighbor;
    private bool countdownStarted = false;
    private float countdownTime = 15f;
    public TMP_Text countdownText;
    private bool countdownStarted1 = false;
    public TMP_Text countdownText1;
    private void Start()
    {
        InventorySystem.current.popup.dialogueComponent.text = string.Empty;
        InventorySystem.current.popup.thoughtBubble.SetActive(false);
        // Copied into the private list so the tallies and card 2 use the items as they were when
        // this screen started.
        foreach (GrabbableObject grabbableObjectComponent in InteractableCar.Instance.objects)
        {
            objects.Add(grabbableObjectComponent);
        }
        calculateNumStars();
        StartCoroutine(WaitToShowFeedback());
        displayYellowBars();
        DisableHighlightForGrabbableObjects();

    }

    /// <summary>
    /// Value of timer when card 1 gave way to card 2; card 2's prompt appears 5 s after it.
    /// </summary>
    private float timeClicked;
    private void Update() {
        
        timer += Time.deltaTime;
        
        // The prompt and second countdown appear 5 s after card 2 opened, or once 37 s have passed
        // in any case; the block keeps running every frame after that.
        if ((Cards[1].activeSelf && timer >= timeClicked + 5) || timer >= 37)
        {
            // Enable the ClickToContinue object
            card2Components.ClickToContinue.SetActive(true);
            countdownStarted1 = true;
            countdownText1.gameObject.SetActive(true);
            
            // A click in this state, or 90 s in total, ends the screen: Round2Completed equal to 1
            // leads to InfoScene, anything else to HouseScene.
            if (Input.GetMouseButtonDown(0) || timer >= 90)
            {
                TrueSubmit.Instance.sendResponses();
                if (PlayerPrefs.GetInt("Round2Completed", 0) == 1)
                {
                    SceneLoader.Instance.LoadNewScene("InfoScene");
                }
                else
                {
                    SceneLoader.Instance.LoadNewScene("HouseScene");
                }
                // Cleared after the choice, so a later visit takes the HouseScene branch unless
                // the flag is set again.
                PlayerPrefs.SetInt("Round2Completed", 0);
                PlayerPrefs.Save();
                Destroy(this.gameObject);
            }
        }

        if (timer >= 17)
        {
            // Card 1 closes on a click after 17 s, at 32 s, or when the first countdown reaches 15
            // s. That countdown starts at 17 s, so 17 + 15 = 32 and both limits land together.
            if (Cards[0].activeSelf && (Input.GetMouseButtonDown(0) || (timer >= 32 || timer1 >= 15)))
            {
                countdownText.gameObject.SetActive(false);
                Cards[0].SetActive(false);
                Cards[1].SetActive(true);
                displayCard2Results();
                timeClicked = timer;
            }
        }
        // countdownStarted is set by the coroutine at 17 s, so timer1 stays at zero until then.
        if (countdownStarted)
        {
            timer1 += Time.deltaTime;
            UpdateCountdownUI();
        }
        if (countdownStarted1)
        {
            timer2 += Time.deltaTime;
            UpdateCountdownUI1();
            // Running out of the second countdown takes the same exit as a click, through
            // MoveToNextScene.
            if (timer2 >= countdownTime)
            {
                Debug.Log("Countdown ended...");
                MoveToNextScene();
            }
        }
    }

    private void DisableHighlightForGrabbableObjects()
    {
        // Iterate over all objects with the GrabbableObject component
        GrabbableObject[] allGrabbableObjects = FindObjectsOfType<GrabbableObject>();
        foreach (GrabbableObject grabComponent in allGrabbableObjects)
        {
            // Disable the Highlight component on each GrabbableObject
            grabComponent.DisableHighlight();
        }
    }

    private void displayYellowBars() {
        RectTransform importantYB = card1Components.YellowBars[0].transform as RectTransform;
        RectTransform usefulYB = card1Components.YellowBars[1].transform as RectTransform;
        RectTransform optionalYB = card1Components.YellowBars[2].transform as RectTransform;
        // Full bar width, reached when a whole category is collected. Multiplying before the
        // integer division keeps partial widths: 10 important items give 10 * 391 / 19 = 205,
        // while 10 / 19 first would give 0.
        int YBWidth = 391;

        // Calculate the new width for each bar from the share of items collected by importance
        int newWidthImportant = numItemsByImportance[0] * YBWidth / totalNumImportantItems;
        int newWidthUseful = numItemsByImportance[1] * YBWidth / totalNumUsefulItems;
        int newWidthOptional = numItemsByImportance[2] * YBWidth / totalNumOptionalItems;

        // Set the sizeDelta of each yellow bar
        importantYB.sizeDelta = new Vector2(newWidthImportant, importantYB.sizeDelta.y);
        usefulYB.sizeDelta = new Vector2(newWidthUseful, usefulYB.sizeDelta.y);
        optionalYB.sizeDelta = new Vector2(newWidthOptional, optionalYB.sizeDelta.y);
    }

    private void displayCard1Results()
    {
        card1Components.NumStarsText.text = "You got " + numStars.ToString() + " stars!";
        // Turns on the first numStars star objects, so Stars needs at least five entries, the
        // cap's maximum.
        for (int i = 0; i < numStars; i++)
        {
            card1Components.Stars[i].SetActive(true);
        }
        card1Components.Fractions[0].text = numItemsByImportance[0].ToString() + "/" + totalNumImportantItems.ToString();
        card1Components.Fractions[1].text = numItemsByImportance[1].ToString() + "/" + totalNumUsefulItems.ToString();
        card1Components.Fractions[2].text = numItemsByImportance[2].ToString() + "/" + totalNumOptionalItems.ToString();
    }

    private void displayCard2Results()
    {
        card2Components.TopText.text = "The reason you got " + numStars.ToString() + " stars...";
        // The lists are cleared first because names are appended with +=.
        for (int i = 0; i < card2Components.ItemLists.Count; i++)
        {
            card2Components.ItemLists[i].text = string.Empty;
        }
        foreach (GrabbableObject grabComponent in objects)
        {
            // A Plastic Container is left off the lists but still counts in the tallies and stars.
            if (grabComponent.objectName != "Plastic Container") // Sets plastic container actions not to be printed
            {
                if (grabComponent.importance == GrabbableObject.GrabbableObjectPriority.Important)
                    card2Components.ItemLists[0].text += grabComponent.objectName + "\n";
                else if (grabComponent.importance == GrabbableObject.GrabbableObjectPriority.Useful)
                    card2Components.ItemLists[1].text += grabComponent.objectName + "\n";
                else if (grabComponent.importance == GrabbableObject.GrabbableObjectPriority.Optional)
                    card2Components.ItemLists[2].text += grabComponent.objectName + "\n";
            }
        }

        card2Components.Fractions[0].text = numItemsByImportance[0].ToString() + "/" + totalNumImportantItems.ToString();
        card2Components.Fractions[1].text = numItemsByImportance[1].ToString() + "/" + totalNumUsefulItems.ToString();
        card2Components.Fractions[2].text = numItemsByImportance[2].ToString() + "/" + totalNumOptionalItems.ToString();

        // The font shrinks one point per item, so 10 important items give size 28; the optional
        // list is also capped at 28.
        card2Components.ItemLists[0].fontSize = 38 - numItemsByImportance[0];
        card2Components.ItemLists[1].fontSize = 38 - numItemsByImportance[1];
        card2Components.ItemLists[2].fontSize = 38 - numItemsByImportance[2];
        if (card2Components.ItemLists[2].fontSize > 28)
            card2Components.ItemLists[2].fontSize = 28;
    }
    
    /// <summary>
    /// Runs once from Start. Card 1 appears at 12 s, and at 17 s its prompt and the first countdown
    /// start, the same moment Update begins accepting a click to leave card 1.
    /// </summary>
    private IEnumerator WaitToShowFeedback()
    {
        yield return new WaitForSeconds(12);
        Cards[0].SetActive(true);
        displayCard1Results();

        // Wait for 5 seconds and then enable the ClickToContinue object
        yield return new WaitForSeconds(5);
        card1Components.ClickToContinueObject.SetActive(true);
        
         // Start the countdown
        countdownStarted = true;
        // Show the countdown text
        countdownText.gameObject.SetActive(true);
        countdownStarted = true;
        // Show the countdown text
        countdownText.gameObject.SetActive(true);
    }
    /// <summary>
    /// Scores 10 per important, 3 per useful and 1 per optional item, plus 20 for callNeighbor,
    /// then integer-divides by 38 and caps at 5. For example, 3 important, 2 useful and 1 optional
    /// give 37, which is 0 stars, or 57 and 1 star with callNeighbor. Collecting every item scores
    /// 231, or 251 with callNeighbor; both divide to 6 and are capped to 5.
    /// </summary>
    private void calculateNumStars()
    {
        int action_score = 0;
        foreach (GrabbableObject grabComponent in objects)
        {
            // An importance matching none of the cases adds neither a count nor points.
            switch (grabComponent.importance)
            {
                case GrabbableObject.GrabbableObjectPriority.Important:
                    numItemsByImportance[0]++;
                    action_score+=10;
                    break;
                case GrabbableObject.GrabbableObjectPriority.Useful:
                    numItemsByImportance[1]++;
                    action_score+=3;
                    break;
                case GrabbableObject.GrabbableObjectPriority.Optional:
                    numItemsByImportance[2]++;
                    action_score+=1;
                    break;
            }
        }
        if (callNeighbor == true) {
            action_score+=20;
        } 
        // Calculate the number of stars
        numStars = action_score/38;
        // Limit the number of stars to a maximum of 5
        if (numStars > 5)
        {
            numStars = 5;
        }
    }

    /// <summary>
    /// Sends responses and sets the BuildKit game state before any scene load. It then picks the
    /// scene from Round2Completed and clears the flag, as Update's click path does.
    /// </summary>
    private void MoveToNextScene()
    {
        TrueSubmit.Instance.sendResponses();
        GameManager.Instance.UpdateGameState(GameManager.GameState.BuildKit);
        SceneLoader.Instance.LoadNewScene("NextSceneName");
        if (PlayerPrefs.GetInt("Round2Completed", 0) == 1)
        {
            SceneLoader.Instance.LoadNewScene("InfoScene");
        }
        else
        {
            SceneLoader.Instance.LoadNewScene("HouseScene");
        }
        PlayerPrefs.SetInt("Round2Completed", 0);
        PlayerPrefs.Save();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Remaining is 15 minus timer1, shown with F0, so 14.6 s reads as 15. Card 1 and this text are
    /// hidden once timer1 reaches 15.
    /// </summary>
    private void UpdateCountdownUI()
    {
        // Calculate the remaining time
        float remainingTime = countdownTime - timer1;
        
        // Update the countdown text
        countdownText.text = "Time remaining to show the breakdown:  " + remainingTime.ToString("F0") /* F0 to round to nearest integer */;
    }

    private void UpdateCountdownUI1()
    {
        // Calculate the remaining time
        float remainingTime = countdownTime - timer2;
        
        // Update the countdown text
        countdownText1.text = "Time remaining to continue:  " + remainingTime.ToString("F0") /* F0 to round to nearest integer */;
        // The card 2 text is hidden once remaining time reaches zero, the same frame in which
        // Update calls MoveToNextScene.
        if (remainingTime <= 0)
        {
            countdownText1.gameObject.SetActive(false);
        }
    }
}
