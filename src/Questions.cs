using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

/// <summary>
/// Reads the answer from this object's child UI, using whichever control the format names. Inactive
/// children are included, and order follows the hierarchy.
/// </summary>
public class Questions : MonoBehaviour
{

    public string REDCAP_VAR_NAME; // Set in inspector
    public QuestionFormat format;
    private GameObject mostRecentlyPressedButton = null; //used for "AB" questions




    /// <summary>
    /// The following methods will attempt to read the Questions' specific UI component to determine the users response.
    /// 
    /// NOTE: For Multiselect questions, this method will return the REDCap Checkbox formatted response: "0,1,0..."
    /// </summary>
    public string getResponse()
    {
        // SelectQuestionType means no format was chosen; it yields an empty answer. A value not
        // handled here yields "default".
        switch (this.format)
        {
            case QuestionFormat.SelectQuestionType:
                Debug.Log("You have forgotten to sellect the question format for " + REDCAP_VAR_NAME);
                return "";
            case QuestionFormat.Toggle:
                return getToggleResponse();
            case QuestionFormat.LikertToggle:
                return getLikertToggleResponse();
            case QuestionFormat.SliderInteger:
                return getSliderIntegerResponse();
            case QuestionFormat.SliderFloat:
                return getSliderFloatResponse();
            case QuestionFormat.Dropdown:
                return getDropdownResponse();
            case QuestionFormat.OpenEndedText:
                return getTextResponse();
            case QuestionFormat.MultipleToggle:
                return getMultiToggleResponse();
            case QuestionFormat.Button:
                return getButtonResponse();
            case QuestionFormat.YesNoToggle:
                return getYesNoToggleResponse();
            default:
                return "default";
        }
    }

    private string getToggleResponse()
    {
        Toggle[] toggles = this.GetComponentsInChildren<Toggle>(true);
        // The first toggle that is on wins. With none on, the result is "".
        for (int i = 0; i < toggles.Length; i++)
        {
            //i = actual button.
            //i = 0 => button 1, etc...
            if (toggles[i].isOn)
            {
                //You need to return (i+1), because toggles are 0 indexed!
                return (i + 1).ToString();
            }
        }
        return "";
    }

    private string getLikertToggleResponse()
    {
        Toggle[] toggles = this.GetComponentsInChildren<Toggle>(true);
        for (int i = 0; i < toggles.Length; i++)
        {
            //i = actual button.
            //i = 0 => button 1, etc...
            if (toggles[i].isOn)
            {
                // Numbering is reversed. With 5 toggles, the first gives "5" and the last gives
                // "1".
                return (toggles.Length - i).ToString();
            }
        }
        return "";
    }

    private string getYesNoToggleResponse()
    {
        Toggle[] toggles = this.GetComponentsInChildren<Toggle>(true);
        for (int i = 0; i < toggles.Length; i++)
        {
            //i = actual button.
            //i = 0 => button 1, etc...
            if (toggles[i].isOn)
            {
                // The first toggle means yes ("1"); any other toggle that is on means no ("0").
                if (i != 0)
                {
                    return "0";
                }
                else
                {
                    return "1";
                }
            }

        }
        return "";
    }

    private string getSliderIntegerResponse()
    {
        // Raw slider value as text. A whole-number slider at 3 gives "3".
        return this.GetComponentInChildren<Slider>(true).value.ToString();
    }

    private string getSliderFloatResponse()
    {
        // Scales 0..1 to a percentage and truncates. A normalizedValue of 0.257 gives "25".
        return ((int)(this.GetComponentInChildren<Slider>(true).normalizedValue * 100)).ToString();
    }

    private string getDropdownResponse()
    {
        // Zero-based option index, so the first option gives "0".
        return this.GetComponentInChildren<TMP_Dropdown>(true).value.ToString();
    }

    private string getTextResponse()
    {
        return this.GetComponentInChildren<TMP_InputField>(true).text;
    }

    private string getMultiToggleResponse()
    {
        
        string res = "";
        Toggle[] toggles = this.GetComponentsInChildren<Toggle>(true);
        for(int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                res += "1,";
            }
            else
            {
                res += "0,";
            }
        }
        // One digit per toggle. Three toggles with only the middle on give "0,1,0", and no toggles
        // give "".
        return res.TrimEnd(',');
    }
    
    private string getButtonResponse()
    {
        /*
         * Buttons don't always return true or false, so all we can do in the Questions script is
         * return a string that represents which button number it was. This will look different from
         * the usual '1' or '0'.
         */
        Button[] buttons = this.GetComponentsInChildren<Button>(true);
        for(int i = 0; i < buttons.Length; i++)
        {
            // Matches against the object stored by saveButtonResponse. The result is "" if nothing
            // was stored or it is not one of these buttons.
            if(buttons[i].gameObject == this.mostRecentlyPressedButton)
            {
                return (i + 1).ToString();
            }
        }
        return "";
    }

    /// <summary>
    /// Stores whatever the EventSystem has selected at call time, so this is meant to be called
    /// from the button's own click handler.
    /// </summary>
    public void saveButtonResponse()
    {
        //We only want to record the most recent button pressed.
        this.mostRecentlyPressedButton = EventSystem.current.currentSelectedGameObject;
    }
}
