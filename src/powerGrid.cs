/*
 * A ground that plays "dianwang_clip" after the base landing handling when a Player-layer object
 * lands.
 */
using UnityEngine;

public class powerGrid : Ground
{
    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            SoundManager.Instance.PlaySound("dianwang_clip");
        }
    }
}
