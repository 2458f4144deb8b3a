/*
 * A Ground piece that sets its parent's DistanceJoint2D connected anchor to its own start position
 * and plays a sound whenever a Player-layer object lands on it.
 */
using UnityEngine;

public class yuchapao : Ground
{
    private DistanceJoint2D distanceJoint;
    private void Start()
    {
        transform.parent.GetComponent<DistanceJoint2D>().connectedAnchor = transform.position;
    }

    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player")){
            SoundManager.Instance.PlaySound("wangyvanj");
        }
    }
}
