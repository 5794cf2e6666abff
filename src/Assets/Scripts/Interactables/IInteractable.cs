using UnityEngine;

// Something the player can click on: PlayerInteract calls Interact, the Crosshair shows its tooltip.
public interface IInteractable
{
    /// <summary>
    /// Receives the Transform of whatever triggered the interaction.
    /// </summary>
    void Interact(Transform interactor);

    // { second line, first line } of the tooltip
    string[] UITooltip();
}
