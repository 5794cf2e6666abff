using UnityEngine;
using UnityEngine.UI;

public class RadialProgress : MonoBehaviour
{
    public float speed;
    public Image LoadingBar;
    float currentValue = 100f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (currentValue > 0)
        {
            currentValue -= speed * Time.deltaTime;
        }

        LoadingBar.fillAmount = currentValue/100;
    }
}
