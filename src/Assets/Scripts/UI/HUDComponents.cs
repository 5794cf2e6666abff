using UnityEngine;

// The HUD's parts, which each round shows and hides.
public class HUDComponents : MonoBehaviour
{
    /// <summary>
    /// References only; this class holds no behaviour.
    /// </summary>
    public GameObject Popup;
    public GameObject Crosshair;
    public GameObject ToolTipSystem;
    public GameObject InventoryBar;
    public GameObject Weight;
    public GameObject Minimap;
    public GameObject Timer;
}
