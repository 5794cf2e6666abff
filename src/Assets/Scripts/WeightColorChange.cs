/*
 * Each frame, tints an Image by InventorySystem.current weight. Below slowWeight it is light, and
 * up to halfway toward maxWeight it is moderate. Above that it is heavy. At or above maxWeight it
 * blinks between moderate and heavy.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeightColorChange : MonoBehaviour
{
    [SerializeField]
    public Image myImage;
    
    [SerializeField]
    public Color colorLight;
    [SerializeField]
    public Color colorModerate;
    [SerializeField]
    public Color colorHeavy;
    private int i = 0;

    
    void Start()
    {
        // Alpha is forced to 1 so colors picked in the inspector stay opaque.
        colorLight.a = 1;
        colorModerate.a = 1;
        colorHeavy.a = 1;
    }


    // Update is called once per frame
    void Update()
    {
        // Example: slowWeight 20 and maxWeight 30 give 25.
        float moderateWeightTrigger = InventorySystem.current.slowWeight + ((InventorySystem.current.maxWeight - InventorySystem.current.slowWeight) / 2);
    
        if (InventorySystem.current.currentWeight < InventorySystem.current.slowWeight)
        { 
            myImage.color = colorLight; 
        }
        else if (InventorySystem.current.currentWeight >= InventorySystem.current.slowWeight && InventorySystem.current.currentWeight < moderateWeightTrigger)
        {
            myImage.color = colorModerate;
        }
        else if (InventorySystem.current.currentWeight >= InventorySystem.current.maxWeight)
        {
            i += 1;
            // Counts frames: moderate for 16 of every 30 frames and heavy for 14, so the blink
            // speed depends on frame rate.
            if(i % 30 <= 15)
            {
                 myImage.color = colorModerate;
 
            } else
            {
                 myImage.color = colorHeavy;
                 
            }
        }
        else
        {
            myImage.color = colorHeavy;
        }
        

    }
}
