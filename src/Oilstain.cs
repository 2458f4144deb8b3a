/*
 * A ground that makes the ball slide by movex over moveTime the first time the ball lands on it;
 * isSlider stops later landings from sliding again.
 */
using DG.Tweening;
using UnityEngine;


public class Oilstain : Ground
{

    public float movex = 0.25f;
    public float moveTime = 0.75f;
    bool isSlider = false;
    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
        if (!isSlider && collision.gameObject == SingletonMono<ball>.Instance.gameObject)
        {
          
            SingletonMono<ball>.Instance.Slide(movex, moveTime);
            isSlider = true;
        }
    }
}
