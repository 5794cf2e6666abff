/*
 * Acts as a static entry point for showing and hiding one tooltip. Awake stores the instance in a
 * static field, so ShowToolTip and HideToolTip only work after an instance has awoken, and the
 * last one to wake is used.
 */
using UnityEngine;

public class TooltipSystem : MonoBehaviour
{
    private static TooltipSystem current;

    public Tooltip tooltip;
    public GameObject tp;
   
    public void Awake()
    {
        current = this;
    }

    public void Update()
    {
        // Separately, the tp object is hidden on any left or right mouse release while it is
        // active.
        if (tp.activeInHierarchy == true)
        {
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                tp.SetActive(false);
            }
        }
    }

    public static void ShowToolTip(string content, string header = "")
    {
        // When both strings are empty, the tooltip is hidden rather than shown as an empty box.
        if(content == "" && header == "")
        {
            TooltipSystem.HideToolTip();
            return;
        }
        current.tooltip.SetText(content, header);

        current.tooltip.gameObject.SetActive(true);
    }

    public static void HideToolTip()
    {
        current.tooltip.gameObject.SetActive(false);
    }
}
