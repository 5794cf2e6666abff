using UnityEngine;

public class WeightClockUI : MonoBehaviour
{
    public float rotateChange;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Above 30 the hand resets to zero; otherwise it turns rotateChange degrees per unit of
        // weight.
        if (InventorySystem.current.currentWeight > 30)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        } else
        {
            transform.rotation = Quaternion.Euler(0, 0, rotateChange * InventorySystem.current.currentWeight);
        }
    }
}
