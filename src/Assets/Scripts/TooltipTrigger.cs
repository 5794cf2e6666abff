/*
 * Shows this element's header and content in the tooltip after the pointer rests on it for half a
 * second, and cancels that pending call and hides the tooltip on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Because this is static, all triggers share it, and it holds only the latest delayed call.
    /// </summary>
    private static LTDescr delay;

    public string header;
    public string content;

    public void OnPointerEnter(PointerEventData eventData)
    {
        delay =  LeanTween.delayedCall(0.5f, () =>
         {
             TooltipSystem.ShowToolTip(content, header);
         }
             );
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        LeanTween.cancel(delay.uniqueId);
        TooltipSystem.HideToolTip();
    }

    public void Start()
    {
       
    }
}
