using UnityEngine;
using UnityEngine.UI;

public class WeightRadialProgress : MonoBehaviour
{
    public float speed = 3.33f;
    float currentValue;
    public Image WeightLoadingBar;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {



        if (InventorySystem.current.currentWeight <= InventorySystem.current.maxWeight)
        {
            currentValue = speed * InventorySystem.current.currentWeight;
        }
        else
        
        {
            currentValue = 100;
        }


        WeightLoadingBar.fillAmount = currentValue/100;
    }
}
