/*
 * A platform that plays its sound clip and calls compelJump on the layer-10 ball when it lands, in
 * addition to Ground's handling.
 */
using UnityEngine;

public class Lifebuoy : Ground
{
    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
        if (collision != null && collision.gameObject && collision.gameObject.layer == 10)
        {
            ball ball = collision.gameObject.GetComponent<ball>();
            if (ball)
            {
                SoundManager.Instance.PlaySound("jiushengqvan_clip");
                ball.compelJump();
            }
        }
    }
}
