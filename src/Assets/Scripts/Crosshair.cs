/*
 * Each frame, shows the hover tooltip and hand cursor based on what PlayerInteract reports under
 * the crosshair. While something is targeted, the hand is enlarged, made opaque, and flips closed
 * then open on a two-second cycle scheduled with Invoke. Otherwise it shrinks back to a
 * half-transparent open hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class Crosshair : MonoBehaviour
{
    /// <summary>
    /// Lets only one close/open cycle be scheduled at a time; it is cleared when a cycle starts and
    /// set again by flashCheckMethod two seconds later.
    /// </summary>
    public bool flashCheck = true;

    PlayerInteract interact;

    public Sprite openhand;
    public Sprite closehand;
    public Image hand;

    // Start is called before the first frame update
    void Start()
    {
        interact = PlayerComponents.player.GetComponent<PlayerInteract>();
        hand.color = new Color(1f, 1f, 1f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        handleTooltip();
    }

    private void handleTooltip()
    {
        IInteractable interactable = interact.getInteractable();
        if (interactable != null)
        {
            // The returned array must hold at least two entries, which become the two ShowToolTip
            // arguments.
            string[] res = interactable.UITooltip();
            TooltipSystem.ShowToolTip(res[0], res[1]);
            hand.color = new Color(1f, 1f, 1f, 1f);
            hand.rectTransform.sizeDelta = new Vector2(200, 200);
            if(flashCheck)
            {
                flashCheck = false;
                Invoke("closeHandLoop", 1f);
                Invoke("openHandLoop", 2f);
                Invoke("flashCheckMethod", 2f);
            }
        }
        else
        {
            CancelInvoke("closeHandLoop");
            CancelInvoke("openHandLoop");
            TooltipSystem.HideToolTip();
            hand.color = new Color(1f, 1f, 1f, 0.5f);
            hand.rectTransform.sizeDelta = new Vector2(100, 100);
            hand.sprite = openhand;
        }
    }

    private void closeHandLoop()
    {
        hand.sprite = closehand;
    }

    private void openHandLoop()
    {
        hand.sprite = openhand;
    }
    private void flashCheckMethod()
    {
        flashCheck = true;
    }


   
}
