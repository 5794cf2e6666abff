/*
 * Runs a multi-page post-test survey. It checks that every input field and toggle group on the
 * page PageController reports as current is filled in, and grays the Next button while anything is
 * missing. On click it either shows a popup, moves to the next page, or on the last page submits
 * through PostTestSubmit and loads the menu scene. Listeners added in Start rerun the check on
 * each edit and toggle change. Missing answers are tinted only after a failed click, and that flag
 * is cleared once the page advances.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PostTestValidator : MonoBehaviour
{
    /// <summary>
    /// Used only in Start to attach listeners and record placeholder colors; ValidatePage searches
    /// the current page's hierarchy instead, so a field left out here is still checked but never
    /// triggers a recheck and has no stored color to restore.
    /// </summary>
    public TMP_InputField[] inputFields; 
    /// <summary>
    /// Used only in Start, for listeners and stored label colors; a toggle group left out here is
    /// still checked by ValidatePage but does not trigger it on change.
    /// </summary>
    public ToggleGroup[] likertToggleGroups; 
    public Button nextButton; 
    public Button previousButton; 
    public PageController pageController; 
    public PostTestSubmit postTestSubmit; 

    public GameObject popupPanel; 
    public TextMeshProUGUI popupText; 
    public Button popupCloseButton; 

    /// <summary>
    /// Captured in Start before the first ValidatePage can gray the button, so it holds the color
    /// set in the scene.
    /// </summary>
    private Color originalButtonColor; 
    private Color grayedOutButtonColor = Color.gray;
    private Dictionary<TextMeshProUGUI, Color> toggleGroupTextOriginalColors = new Dictionary<TextMeshProUGUI, Color>();
    private Dictionary<Graphic, Color> inputFieldTextOriginalColors = new Dictionary<Graphic, Color>();
    /// <summary>
    /// One entry per page, indexed like pageController.pages; OnNextButtonClicked reads back only
    /// the entry for the page it just validated.
    /// </summary>
    private bool[] pageCompletionStatus; 
    private Color highlightTextColor = new Color(1f, 0.5f, 0f); 
    /// <summary>
    /// Stays false until a Next click fails, so a new page is not tinted before the user tries to
    /// continue.
    /// </summary>
    private bool shouldHighlightFields = false; 

    void Start()
    {
        pageCompletionStatus = new bool[pageController.pages.Length];
        if (previousButton != null)
        {
            previousButton.gameObject.SetActive(false); 
        }
        nextButton.onClick.AddListener(OnNextButtonClicked);
        nextButton.interactable = true;
        originalButtonColor = nextButton.image.color;
        foreach (var field in inputFields)
        {
            Graphic placeholderGraphic = field.placeholder; 
            if (placeholderGraphic != null)
            {
                inputFieldTextOriginalColors[placeholderGraphic] = placeholderGraphic.color;
            }
            else
            {
                Debug.LogWarning("No placeholder graphic found for input field: " + field.name);
            }
            
            field.onValueChanged.AddListener((string _) => ValidatePage());
        }
        foreach (var toggleGroup in likertToggleGroups)
        {
            TextMeshProUGUI questionText = GetQuestionTextFromToggleGroup(toggleGroup);
            if (questionText != null)
            {
                toggleGroupTextOriginalColors[questionText] = questionText.color;
            }
            else
            {
                Debug.LogWarning("No question text found for ToggleGroup: " + toggleGroup.name);
            }

            foreach (var toggle in toggleGroup.GetComponentsInChildren<Toggle>())
            {
                toggle.onValueChanged.AddListener((_) => ValidatePage());
            }
        }
        if (popupCloseButton != null)
        {
            popupCloseButton.onClick.AddListener(ClosePopup);
        }
        if (popupPanel != null)
        {
            popupPanel.SetActive(false); 
        }
        // Sets the starting button color and text, so a one-page survey shows Submit at once.
        ValidatePage(); 
    }

    /// <summary>
    /// A page is complete when every TMP_InputField under it has non-empty text and every
    /// ToggleGroup under it has a toggle on; a page with neither kind counts as complete. Filled
    /// items are always restored to their recorded color, while empty ones are tinted only when
    /// shouldHighlightFields is set.
    /// </summary>
    void ValidatePage()
    {
        int currentPageIndex = pageController.GetCurrentPageIndex();
        GameObject currentPage = pageController.pages[currentPageIndex];

        bool formComplete = true;
        // Without includeInactive, components on inactive children are skipped, so hidden
        // questions never block the page.
        foreach (var field in currentPage.GetComponentsInChildren<TMP_InputField>())
        {
            if (string.IsNullOrEmpty(field.text))
            {
                formComplete = false;
                if (shouldHighlightFields)
                {
                    HighlightInputField(field);
                }
            }
            else
            {
                UnhighlightInputField(field);
            }
        }
        foreach (var toggleGroup in currentPage.GetComponentsInChildren<ToggleGroup>())
        {
            if (!toggleGroup.AnyTogglesOn())
            {
                formComplete = false;
                if (shouldHighlightFields)
                {
                    HighlightToggleGroup(toggleGroup);
                }
            }
            else
            {
                UnhighlightToggleGroup(toggleGroup);
            }
        }
        pageCompletionStatus[currentPageIndex] = formComplete;

        UpdateButtonAppearance(formComplete);

        // On the last index, for example index 2 of three pages, the button reads Submit; any
        // other page sets it back to Next.
        if (currentPageIndex == pageController.pages.Length - 1)
        {
            ChangeNextButtonToSubmit();
        }
        else
        {
            ResetNextButtonText();
        }
    }

    void OnNextButtonClicked()
    {
        int currentPageIndex = pageController.GetCurrentPageIndex();
        // Refreshes the stored status, so the check below uses the current answers rather than
        // whatever the last change event left.
        ValidatePage(); 
        if (!pageCompletionStatus[currentPageIndex])
        {
            shouldHighlightFields = true;

            // This second pass, with the flag now set, tints every empty item on the page. The
            // flag stays on, so later edits update the tint live until the page advances.
            ValidatePage(); 
            ShowPopup("Please answer all questions before continuing. One or more questions are unanswered.");
        }
        else
        {
            if (currentPageIndex == pageController.pages.Length - 1)
            {
                SubmitSurvey();
            }
            else
            {
                // The flag is cleared after the move so the new page starts untinted, and the
                // validation that follows sets the button for that page.
                pageController.NextPage();
                shouldHighlightFields = false; 
                ValidatePage();
            }
        }
    }

    /// <summary>
    /// Responses are sent only when PostTestSubmit is assigned, but the change to MenuScene happens
    /// either way.
    /// </summary>
    void SubmitSurvey()
    {
        if (postTestSubmit != null)
        {
            postTestSubmit.sendResponses();
            Debug.Log("Survey Submitted!");
        }
        SceneManager.LoadScene("MenuScene");
    }

    void ShowPopup(string message)
    {
        if (popupPanel != null && popupText != null)
        {
            popupText.text = message;
            popupPanel.SetActive(true); 
        }
        else
        {
            Debug.LogError("Popup panel or text is not assigned.");
        }
    }

    void ClosePopup()
    {
        if (popupPanel != null)
        {
            popupPanel.SetActive(false); 
        }
    }

    /// <summary>
    /// Only colors change. The button stays interactable, so a click on an incomplete page still
    /// reaches OnNextButtonClicked and shows the popup.
    /// </summary>
    void UpdateButtonAppearance(bool pageComplete)
    {
        if (pageComplete)
        {
            nextButton.image.color = originalButtonColor;
            TextMeshProUGUI buttonText = nextButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
            {
                buttonText.color = Color.white;
            }
        }
        else
        {
            nextButton.image.color = grayedOutButtonColor;
            TextMeshProUGUI buttonText = nextButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
            {
                buttonText.color = Color.gray;
            }
        }
    }

    /// <summary>
    /// Tints the placeholder rather than typed text, because highlighting applies only to empty
    /// fields, where the placeholder is what shows.
    /// </summary>
    void HighlightInputField(TMP_InputField inputField)
    {
        Graphic placeholderGraphic = inputField.placeholder; 
        if (placeholderGraphic != null)
        {
            placeholderGraphic.color = highlightTextColor; 
        }
    }

    void UnhighlightInputField(TMP_InputField inputField)
    {
        Graphic placeholderGraphic = inputField.placeholder; 
        if (placeholderGraphic != null)
        {
            if (inputFieldTextOriginalColors.ContainsKey(placeholderGraphic))
            {
                placeholderGraphic.color = inputFieldTextOriginalColors[placeholderGraphic];
            }
            else
            {
                Debug.LogWarning("Original color not found for input field placeholder graphic: " + placeholderGraphic.name);
            }
        }
    }

    void HighlightToggleGroup(ToggleGroup toggleGroup)
    {
        TextMeshProUGUI questionText = GetQuestionTextFromToggleGroup(toggleGroup);
        if (questionText != null)
        {
            questionText.color = highlightTextColor;
        }
        else
        {
            Debug.LogWarning("No question text found for ToggleGroup highlighting.");
        }
    }

    void UnhighlightToggleGroup(ToggleGroup toggleGroup)
    {
        TextMeshProUGUI questionText = GetQuestionTextFromToggleGroup(toggleGroup);
        if (questionText != null)
        {
            if (toggleGroupTextOriginalColors.ContainsKey(questionText))
            {
                questionText.color = toggleGroupTextOriginalColors[questionText];
            }
            else
            {
                Debug.LogWarning("Original color not found for toggle group text: " + questionText.name);
            }
        }
    }

    /// <summary>
    /// Looks through the other children of the toggle group's parent and returns the first one, in
    /// hierarchy order, that has a TextMeshProUGUI directly on it. Returns null if the group has no
    /// parent or no such sibling; a label nested deeper inside a sibling is not found.
    /// </summary>
    TextMeshProUGUI GetQuestionTextFromToggleGroup(ToggleGroup toggleGroup)
    {
        Transform parent = toggleGroup.transform;
        Transform siblingTransform = parent.parent; 
        if (siblingTransform != null)
        {
            foreach (Transform sibling in siblingTransform)
            {
                if (sibling != parent)
                {
                    TextMeshProUGUI siblingText = sibling.GetComponent<TextMeshProUGUI>();
                    if (siblingText != null)
                    {
                        return siblingText; 
                    }
                }
            }
        }
        return null; 
    }

    void ChangeNextButtonToSubmit()
    {
        TextMeshProUGUI buttonText = nextButton.GetComponentInChildren<TextMeshProUGUI>();
        if (buttonText != null)
        {
            buttonText.text = "Submit";
        }
    }

    void ResetNextButtonText()
    {
        TextMeshProUGUI buttonText = nextButton.GetComponentInChildren<TextMeshProUGUI>();
        if (buttonText != null)
        {
            buttonText.text = "Next";
        }
    }
}
