using DG.Tweening;
using UnityEngine;

/// <summary>
/// ImoveUp that moves once, by moveYVla over moveTime, when the ball reaches its x.
/// </summary>
public class TriggerMoveUp : ImoveUp
{
    private bool moved;

    // Replaces ImoveUp's looping Start: nothing moves until the ball arrives.
    private void Start()
    {
    }

    private void Update()
    {
        if (!moved && ball.Instance && ball.Instance.transform.position.x >= transform.position.x)
        {
            moved = true;
            transform.DOLocalMoveY(transform.localPosition.y + moveYVla, moveTime, false);
        }
    }
}
