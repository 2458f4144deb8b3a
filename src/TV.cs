/*
 * A Ground piece whose Animator bool 'close' is cleared when a ball lands on it and set again when
 * a ball deviates off it.
 */
using UnityEngine;

public class TV : Ground
{
    public Animator animator;
    public Sprite eStateSprite1;
    public SpriteRenderer mImg;

    void Awake()
    {
        // The Animator is taken from the sprite's object, replacing any Inspector value, and
        // starts in the closed state.
        animator = mImg.gameObject.GetComponent<Animator>();
        animator.SetBool("close", true);
    }

    public override void DeviateImpact(Collision2D collision)
    {
        base.DeviateImpact(collision);
        // Deviation swaps to the alternate sprite, lets the ball out, closes the animation and
        // stops all coroutines on this object.
        mImg.sprite = eStateSprite1;
        ballOut();
        animator.SetBool("close", true);
        StopAllCoroutines();
    }

    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
        if (collision != null)
        {
            if (collision.gameObject!= null){
                // Only colliders on layer 10 that also carry a ball component open it; other
                // landings run just the base logic.
                if (collision.gameObject.layer == 10){
                    if (collision.gameObject.GetComponent<ball>())
                    {
                        animator.SetBool("close", false);
                    }
                }
            }
        }
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);
    }
    public override void OnCollisionExit2D(Collision2D collision)
    {
        base.OnCollisionExit2D(collision);
    }
    public override bool canDestroy()
    {
        return false;
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
