/*
 * Base behaviour for platforms the ball lands on. When a layer-10 object with a ball component
 * touches the platform, the ball is notified and reparented under the platform's parent. If an
 * enabled sibling Revive exists, its position is published to the revive manager. When contact
 * ends, the saved parent and scale are restored. LandImpact, DeviateImpact and canDestroy are
 * hooks for subclasses, and the ball field and saved parent are shared by the enter, exit and
 * ballOut paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ground : MonoBehaviour, IFoothold
{
    public Collider2D collider;

    public List<Collider2D> collider2Ds = new List<Collider2D>();

    private Transform ballParent;

    private Transform oldBallParent;

    private Vector3 localScale;

    protected ball ball;

    private Revive revive;

    private CSPublicSubscribeSystem reviveManagerCSPublicSubscribeSystem;

    private void Awake()
    {
        collider = GetComponent<Collider2D>();
        // Looks for a sibling named resetPos; a platform without one has no revive point.
        Transform resetPos = transform.parent.Find("resetPos");
        if (resetPos)
        {
            revive = resetPos.GetComponent<Revive>();
        }
    }

    private IEnumerator Start()
    {
        reviveManagerCSPublicSubscribeSystem =
            Singleton<AdapterPublicSubscribeSystem>.Instance.Get("ReviveManager", "CS") as CSPublicSubscribeSystem;
        // Waits a frame, then registers with the Map and calls onStart once.
        if (Map.Instance)
        {
            yield return null;
            Map.Instance.addGround(this);
            onStart();
        }
    }

    protected virtual void onStart()
    {
    }

    public virtual void DeviateImpact(Collision2D collision)
    {
        if (collision != null && collision.gameObject && collision.gameObject.layer == 10)
        {
            ballOut();
        }
    }

    public virtual void LandImpact(Collision2D collision)
    {
        if (collision != null && collision.gameObject && collision.gameObject.layer == 10)
        {
        }
    }

    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
        // The landing hook runs before the ball is reparented.
        LandImpact(collision);

        if (collision != null && collision.gameObject && collision.gameObject.layer == 10)
        {
            ball = collision.gameObject.GetComponent<ball>();
            if (ball)
            {
                if (ball.isSuperJump)
                {
                    Debug.LogError(transform.parent.parent.name + " -----------");
                }

                ball.CollisionEnter(collision, collider);
                // Parent and scale are saved so that exit can undo the reparenting. Scale is
                // restored explicitly because SetParent keeps world scale by changing localScale.
                oldBallParent = ball.transform.parent;
                localScale = ball.transform.localScale;
                ball.transform.SetParent(transform.parent);
                if (revive && revive.isEnable)
                {
                    reviveManagerCSPublicSubscribeSystem.Publish("addRevive", revive.transform.position);
                }
            }
        }
    }

    public virtual void OnCollisionExit2D(Collision2D collision)
    {
        // DeviateImpact runs first and may call ballOut. The ball is then fetched again from the
        // collision, so the restore below still applies.
        DeviateImpact(collision);

        if (collision != null && collision.gameObject && collision.gameObject.layer == 10)
        {
            ball = collision.gameObject.GetComponent<ball>();
            if (ball)
            {
                ball.CollisionExit(collision, collider);
                ball.transform.SetParent(oldBallParent);
                ball.transform.localScale = localScale;
            }

            ball = null;
        }
    }

    public void ballOut()
    {
        // With the default canDestroy of false, this leaves the ball as it is. Subclasses that
        // return true move it under the map's ball parent instead.
        if (ball && canDestroy())
        {
            ball.transform.SetParent(Map.Instance.getBallParent());
            ball.transform.localScale = localScale;
            ball = null;
        }
    }

    public void ballOut2()
    {
        if (ball)
        {
            // Unlike ballOut, this restores the saved parent without checking canDestroy.
            ball.transform.SetParent(oldBallParent);
            ball.transform.localScale = localScale;
            ball = null;
        }
    }

    public virtual bool canDestroy()
    {
        return false;
    }

    public void setTrigger()
    {
        foreach (Collider2D collider2D in collider2Ds)
        {
            // Destroyed or unassigned entries are skipped.
            if (collider2D)
            {
                collider2D.isTrigger = true;
            }
        }
    }

    public void setCollision()
    {
        foreach (Collider2D collider2D in collider2Ds)
        {
            if (collider2D)
            {
                collider2D.isTrigger = false;
            }
        }
    }
}
