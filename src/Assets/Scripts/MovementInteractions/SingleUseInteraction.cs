/*
 * Deletes its own game object at once on the first interaction, whoever interacts.
 */
using UnityEngine;

public class SingleUseInteraction : MonoBehaviour, IInteractable
{
    public string tooltip;
    public string message;

    public void Interact(Transform interactor)
    {
        DestroyImmediate(gameObject);
    }

    public string[] UITooltip()
    {
        return new string[] { "", tooltip };
    }
}
