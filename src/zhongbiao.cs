/*
 * A Ground piece that lets the ball out when it deviates and plays 'zhongbiao_clip' on landing.
 */
using UnityEngine;

public class zhongbiao : Ground
{
    public Sprite eStateSprite1;
    public Sprite lStateSprite2;
    public SpriteRenderer mImg;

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
        // Unlike youyanji, the sound is not limited to the first landing, so every landing replays
        // it.
        SoundManager.Instance.PlaySound("zhongbiao_clip");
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
