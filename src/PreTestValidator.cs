/*
 * Guards a single-page pre-test form by graying the Continue button until every listed input field
 * has text and every listed toggle group has a selection, rechecking on each edit or toggle
 * change. A click with missing answers opens a popup; a complete click sends the answers through
 * PreTestSubmit and loads HouseScene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class PreTestValidator : MonoBehaviour
{
    public TMP_InputField[] inputFields;
    public Button continueButton;
    public ToggleGroup[] likertToggleGroups;
    public PreTestSubmit preTestSubmit;

    public GameObject popupPanel;
    public TextMeshProUGUI popupText;
    public Button popupCloseButton;

    private Color originalButtonColor;
    private Color grayedOutButtonColor = Color.gray;

     void Start()
    {
        // Captured before the first ValidateForm call in Start, so the restore color is the one
        // set in the scene.
        originalButtonColor = continueButton.image.color;
        continueButton.onClick.AddListener(OnContinueButtonClicked);
        continueButton.interactable = true; 

        foreach (var field in inputFields)
        {
            field.onValueChanged.AddListener((_) => ValidateForm());
        }

        foreach (var toggleGroup in likertToggleGroups)
        {
            foreach (var toggle in toggleGroup.GetComponentsInChildren<Toggle>())
            {
                toggle.onValueChanged.AddListener((_) => ValidateForm());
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
        ValidateForm(); 
    }

    /// <summary>
    /// Checks only the arrays assigned in the inspector and stops at the first empty item. Toggle
    /// groups are examined only once every field has text, and with both arrays empty the form
    /// counts as complete.
    /// </summary>
    void ValidateForm()
    {
        bool formComplete = true;
        foreach (var field in inputFields)
        {
            if (string.IsNullOrEmpty(field.text))
            {
                formComplete = false;
                break;
            }
        }
        if (formComplete)
        {
            foreach (var toggleGroup in likertToggleGroups)
            {
                if (!toggleGroup.AnyTogglesOn())
                {
                    formComplete = false;
                    break;
                }
            }
        }
        UpdateButtonAppearance(formComplete);
    }

    /// <summary>
    /// The button stays interactable in both states, so color is the only cue and clicks always
    /// reach OnContinueButtonClicked.
    /// </summary>
    void UpdateButtonAppearance(bool formComplete)
    {
        if (formComplete)
        {
            continueButton.image.color = originalButtonColor;
            TextMeshProUGUI buttonText = continueButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
            {
                buttonText.color = Color.white;
            }
        }
        else
        {
            continueButton.image.color = grayedOutButtonColor;
            TextMeshProUGUI buttonText = continueButton.GetComponentInChildren<TextMeshProUGUI>();
            if (buttonText != null)
            {
                buttonText.color = Color.gray;
            }
        }
    }

    void OnContinueButtonClicked()
    {
        ValidateForm(); 
        // ValidateForm returns no result, so the same check is repeated here to choose between the
        // popup and proceeding.
        bool formComplete = true;
        foreach (var field in inputFields)
        {
            if (string.IsNullOrEmpty(field.text))
            {
                formComplete = false;
                break;
            }
        }
        if (formComplete)
        {
            foreach (var toggleGroup in likertToggleGroups)
            {
                if (!toggleGroup.AnyTogglesOn())
                {
                    formComplete = false;
                    break;
                }
            }
        }

        if (!formComplete)
        {
            ShowPopup("Please answer all questions before continuing. One or more questions are unanswered.");
        }
        else
        {
            ProceedToNextStep();
        }
    }

    void ProceedToNextStep()
    {
        if (preTestSubmit != null)
        {
            preTestSubmit.sendResponses();
            Debug.Log("Pre-Test Survey Submitted!");
        }

        // Loaded right after sendResponses starts its request; the upload can finish because
        // PreTestSubmit keeps its object across the scene load. Without an assigned PreTestSubmit
        // the scene still changes.
        SceneManager.LoadScene("HouseScene");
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
}
