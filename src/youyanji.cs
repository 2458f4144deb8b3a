/*
 * A Ground piece that spawns an effect copy on landing, at most once every 0.75 seconds of real
 * time, and plays its sound on the first landing only.
 */
using UnityEngine;

public class youyanji : Ground
{
    public Sprite eStateSprite1;
    public Sprite lStateSprite2;
    public SpriteRenderer mImg;
    public GameObject effectGo;
    private float showEffectTime;
    /// <summary>
    /// Measured in unscaled real time, so changing timeScale does not stretch the gap. Because
    /// showEffectTime starts at 0, the first effect needs 0.75 seconds since startup.
    /// </summary>
    private bool canShowEffect { get { return (Time.realtimeSinceStartup - showEffectTime) > 0.75f; } }

    private bool played = false;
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
        if (canShowEffect)
        {
            showEffectTime = Time.realtimeSinceStartup;
            // The clone is placed at the template's position and activated, while effectGo itself
            // is left as it is.
            Transform t = Instantiate<GameObject>(effectGo).transform;
            t.position = effectGo.transform.position;
            t.gameObject.SetActive(true);
        }
        // played is never reset, so the sound plays once per instance.
        if (!played)
        {
            SoundManager.Instance.PlaySound("youyanji_clip");
            played = true;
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
}
