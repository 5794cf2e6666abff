using UnityEngine;
using UnityEngine.UI;

public class MoveIcon : MonoBehaviour
{
    public int xAxisTranslate = 0;
    private bool backpackAquired = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(InventorySystem.current.hasBackpack && !backpackAquired)
        {
            transform.Translate(xAxisTranslate, 0, 0);
            backpackAquired = true;
        }
    }
}
