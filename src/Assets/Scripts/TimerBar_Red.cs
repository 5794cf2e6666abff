/*
 * On start, LeanTween shrinks bar1's x scale to zero over time1 seconds.
 */
using UnityEngine;



public class TimerBar_Red : MonoBehaviour
{
    public GameObject bar1;
    public int time1;
    private void Start()
    {
        AnimateBar();
    }
    
    void Update()
    {
    }


    public void AnimateBar()
    {
        LeanTween.scaleX(bar1, 0, time1);
    }


   
}
