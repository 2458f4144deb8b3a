using DG.Tweening;
using UnityEngine;

/// <summary>
/// ImoveRight that moves once, by moveXVla over moveTime, when the ball reaches its x.
/// </summary>
public class TriggerMoveRight : ImoveRight
{
    private bool moved;

    // Replaces ImoveRight's looping Start: nothing moves until the ball arrives.
    private void Start()
    {
    }

    private void Update()
    {
        if (!moved && ball.Instance && ball.Instance.transform.position.x >= transform.position.x)
        {
            moved = true;
            transform.DOLocalMoveX(transform.localPosition.x + moveXVla, moveTime, false);
        }
    }
}
