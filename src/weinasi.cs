/*
 * A Ground piece that swings briefly the first time something lands on it.
 */
using UnityEngine;

public class weinasi : Ground
{
    public Sprite eStateSprite1;
    public Sprite lStateSprite2;
    public SpriteRenderer mImg;
    public Rigidbody2D rigidbody;
    public DistanceJoint2D distanceJoint;
    private bool isDynamic = false;

    void Awake()
    {

    }

    public override void DeviateImpact(Collision2D collision)
    {
        base.DeviateImpact(collision);
        ballOut();
    }

    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
        if (isDynamic) return;
        // isDynamic is never reset, so only the first landing switches the body to Dynamic and
        // enables the joint; stopDistanceJoint makes it Static again 0.5 seconds later.
        isDynamic = true;
        rigidbody.bodyType = RigidbodyType2D.Dynamic;
        distanceJoint.enabled = true;
        // Invoke finds the method by its name string, so renaming stopDistanceJoint stops the
        // reset from running without any compile error.
        Invoke("stopDistanceJoint", 0.5f);
    }
    public void stopDistanceJoint()
    {
        rigidbody.bodyType = RigidbodyType2D.Static;
        distanceJoint.enabled = false;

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
