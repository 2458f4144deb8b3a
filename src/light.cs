/*
 * A platform whose sprite shows lStateSprite2 when free and eStateSprite1 while touched, on top of
 * Ground's handling.
 */
using UnityEngine;

public class light : Ground
{
    public Sprite eStateSprite1;

    public Sprite lStateSprite2;

    public SpriteRenderer mImg;

    private void Awake()
    {
        mImg.sprite = lStateSprite2;
    }

    public override void DeviateImpact(Collision2D collision)
    {
        base.DeviateImpact(collision);
        ballOut();
        mImg.sprite = lStateSprite2;
    }

    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
        // The sprite changes on any collision, not only with the layer-10 ball, because only the
        // base methods check the layer.
        mImg.sprite = eStateSprite1;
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
}
