/*
 * On start, LeanTween shrinks bar2's x scale to zero over time2 seconds.
 */
using UnityEngine;



public class TimerBar_Yellow : MonoBehaviour
{
    public GameObject bar2;
    public int time2;
    private void Start()
    {
        AnimateBar();
    }

    void Update()
    {
    }

   

    public void AnimateBar()
    {
        LeanTween.scaleX(bar2, 0, time2);
    }


}
