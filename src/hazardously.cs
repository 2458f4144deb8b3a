/*
 * A Ground subclass whose overrides only call the base versions, so it behaves like Ground while
 * being a separate type.
 */
using UnityEngine;

public class hazardously : Ground
{
    public override void DeviateImpact(Collision2D collision)
    {
        base.DeviateImpact(collision);
    }

    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);
    }

    public override void OnCollisionExit2D(Collision2D collision)
    {
        base.OnCollisionExit2D(collision);
    }
}
