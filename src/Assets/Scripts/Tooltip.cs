/*
 * Tooltip panel that sets header and content text and enables its LayoutElement when either text
 * is long. Each frame it follows the mouse. ExecuteInEditMode runs Update in the editor as well,
 * where the length check is repeated.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode()]
public class Tooltip : MonoBehaviour
{
    public TextMeshProUGUI headerField;
    public TextMeshProUGUI contentField;
    public LayoutElement layoutElement;
    public int characterWrapLimit;
    public RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetText(string content, string header)
    {
        if (string.IsNullOrEmpty(header))
        {
            // The text is cleared so that a hidden header adds only the padding of 20 to the
            // length check.
            headerField.text = string.Empty;
            headerField.gameObject.SetActive(false);
        }
        else
        {
            headerField.text = header;
           
            headerField.gameObject.SetActive(true);

        }
        contentField.text = content;
        // Example: with characterWrapLimit 80, content of 61 characters gives 81, so the
        // LayoutElement is enabled.
        int headerLength = headerField.text.Length + 20;
        int contentLength = contentField.text.Length + 20;

        layoutElement.enabled = (headerLength > characterWrapLimit || contentLength > characterWrapLimit);
    }

    // Update is called once per frame
    void Update()
    {


        if (Application.isEditor)
        {
            int headerLength = headerField.text.Length + 20;
            int contentLength = contentField.text.Length + 20;

            layoutElement.enabled = (headerLength > characterWrapLimit || contentLength > characterWrapLimit);
        }

        Vector2 position = Input.mousePosition;
        // The pivot comes from the cursor's screen fraction, with x shifted by 0.7; a cursor at
        // mid-screen gives a pivot of (-0.2, 0.5).
        float pivotX = position.x / Screen.width - 0.7f;
        float pivotY = position.y / Screen.height;
        rectTransform.pivot = new Vector2(pivotX, pivotY);
        
        transform.position = position;
    }

   
}
