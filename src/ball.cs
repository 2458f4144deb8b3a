/*
 * Drives a 2D ball character. Taps received through a subscribe system start jumps: each jump
 * zeroes the velocity, adds a configured force and tweens the body's rotation to a whole turn.
 * Collisions reported to CollisionEnter and CollisionExit reset the jump combo, swap sprites and
 * clamp speed. curComboJump counts jumps since the last landing on a layer 9 collider and is
 * capped by jumpCount for tap jumps only. Subscriptions made in OnEnable are stored so OnDisable
 * can remove them, and a balloon ground piece forces a jump on the ball when it lands on it and
 * then removes itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ball : SingletonMono<ball>
{
    private float jumpTime;

    public string landSound;
    public string jumpSound;

    public AudioClip landAudioClip;
    public AudioClip jumpAudioClip;

    private bool onTheFloor;//是否在地板上
    /// <summary>
    /// Upper bound on tap jumps before landing; compelJump and superJump can push curComboJump past
    /// it.
    /// </summary>
    public int jumpCount;//可以连跳的次数
    public int curComboJump;
    private Rigidbody2D rigidbody;
    public bool jumping;
    public Text text;
    public int rotateCount;
    public Sprite enterSprite;
    public Sprite exitSprite;
    public SpriteRenderer sr;
    /// <summary>
    /// Height added above the position given to InitPos.
    /// </summary>
    private float offsetY = 0.8f;
    private bool isSmall = true;
    /// <summary>
    /// Receives the same arguments after CollisionEnter or CollisionExit have done their own
    /// handling; skipped when nothing is attached.
    /// </summary>
    public Action<Collision2D, Collider2D> collisionEnter2DEvent;

    public Action<Collision2D, Collider2D> collisionExit2DEvent;

    public void beBig()
    {
        if (conversion)
            conversion.ExitFloor();
    }

    public void beSmall()
    {
        if (conversion)
            conversion.EnterFloor();
    }

    void PlayLand()
    {
        SoundManager.Instance.PlaySound(landSound);
    }

    void PlayJump()
    {
        SoundManager.Instance.PlaySound(jumpSound);
    }

    protected override void Awake()
    {
        base.Awake();
        rigidbody = GetComponent<Rigidbody2D>();
        sr = transform.Find("ball (1)").GetComponent<SpriteRenderer>();
        conversion = GetComponent<Conversion>();
        onTheFloor = false;
    }

    Conversion conversion;

    private bool enableBox = false;

    /// <summary>
    /// Runs as a coroutine so it can wait frame by frame until the GameUI singleton exists before
    /// initialising it; the win subscription is made before that wait.
    /// </summary>
    IEnumerator Start()
    {
        sr.sprite = enterSprite;
        beBig();
        StartCoroutine(IDelaySetCameraPos());


        SingletonMono<gameResult>.Instance
            .getPublicSubscribeSystem
            .Subscribe("GameState_Win", new MyAction(win));
        while (!SingletonMono<GameUI>.Instance)
            yield return null;
        SingletonMono<GameUI>.Instance
            .Init();
    }

    /// <summary>
    /// Waits one frame before positioning the camera.
    /// </summary>
    IEnumerator IDelaySetCameraPos()
    {
        yield return null;
        SingletonMono<camera>.Instance
            .setCameraPos();
    }

    private CSPublicSubscribeSystem mapCSPublicSubscribeSystem;
    private CSPublicSubscribeSystem zhendongCSPublicSubscribeSystem;
    private CSPublicSubscribeSystem inputManagerCSPublicSubscribeSystem;
    private object InitPosDelegate;
    private object GetMouseButtonDown0Fun;

    /// <summary>
    /// Handles are kept because RemoveLitener takes the object returned by Subscribe. The input
    /// subscription is skipped when the adapter yields no CS subscribe system for InputManager, and
    /// OnDisable then skips its removal.
    /// </summary>
    void OnEnable()
    {
        inputManagerCSPublicSubscribeSystem = Singleton<AdapterPublicSubscribeSystem>.Instance.Get("InputManager", "CS") as CSPublicSubscribeSystem;
        mapCSPublicSubscribeSystem = SingletonMono<Map>.Instance.getCSPublicSubscribeSystem();
        InitPosDelegate = mapCSPublicSubscribeSystem.Subscribe("InitPos", new MyAction<Vector3>(InitPos));
        zhendongCSPublicSubscribeSystem = Singleton<AdapterPublicSubscribeSystem>.Instance.Get("ZhenDong", "CS") as CSPublicSubscribeSystem;
        if (inputManagerCSPublicSubscribeSystem != null)
            GetMouseButtonDown0Fun = inputManagerCSPublicSubscribeSystem.Subscribe("FishJumpGetMouseButtonDown0", new MyAction(GetMouseButtonDown0));
    }

    void OnDisable()
    {
        if (mapCSPublicSubscribeSystem != null)
        {
            mapCSPublicSubscribeSystem.RemoveLitener(InitPosDelegate);
        }

        if (inputManagerCSPublicSubscribeSystem != null)
        {
            inputManagerCSPublicSubscribeSystem.RemoveLitener(GetMouseButtonDown0Fun);
        }
    }

    public void GetMouseButtonDown0()
    {
        jump();
        text.text = curComboJump.ToString();
    }

    /// <summary>
    /// True once more than 0.2 seconds of real time have passed since the last jump, so timeScale
    /// does not affect the cooldown.
    /// </summary>
    bool canJump
    {
        get
        {
            return Time.realtimeSinceStartup - jumpTime > 0.2f;
        }
    }

    /// <summary>
    /// A tap jump is refused when the combo has reached jumpCount, during the cooldown, or while a
    /// slide is active; with jumpCount 2, a third tap before landing does nothing.
    /// </summary>
    void jump()
    {
        if (curComboJump >= jumpCount)
            return;
        if (!canJump)
            return;

        if (isSlide)
            return;
        curComboJump++;
        StartCoroutine(AddJumpForce());
        StartCoroutine(AddJumpRotation());
        PlayJump();
        jumpTime = Time.realtimeSinceStartup;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (CheckStuckCoroutine != null)
        {
            StopCoroutine(CheckStuckCoroutine);
            CheckStuckCoroutine = null;
        }
    }

    Coroutine CheckStuckCoroutine = null;
    IEnumerator CheckStuck()
    {
        if (SingletonMono<gameResult>.Instance.GameState < EGameState.Win)
            yield return null;
    }

    /// <summary>
    /// Forced jump that keeps the cooldown but ignores jumpCount and isSlide; the previous rotation
    /// tween is stopped first.
    /// </summary>
    public void compelJump()
    {

        if (!canJump)
            return;
        curComboJump++;
        jumpTime = Time.realtimeSinceStartup;
        stopRotate();
        StartCoroutine(AddJumpForce());
        StartCoroutine(compelAddJumpRotation());
    }

    /// <summary>
    /// Bypasses every check, including the cooldown.
    /// </summary>
    public void superJump()
    {
        curComboJump++;
        jumpTime = Time.realtimeSinceStartup;
        stopRotate();
        StartCoroutine(AddSuperJumpForce());
    }

    public float superXForce;
    public float superYForce;

    public bool isSuperJump = false;

    public float upForce;
    public float rightForce;
    IEnumerator AddJumpForce()
    {
        // Zeroing velocity first makes each jump's height independent of the speed the ball had at
        // the moment of the tap.
        rigidbody.velocity = Vector2.zero;
        zhendongCSPublicSubscribeSystem.Publish("SmallZhenDong");
        Vector3 force = Vector3.up * upForce + Vector3.right * rightForce;
        rigidbody.AddForce(force);
        beBig();
        yield return null;
    }

    /// <summary>
    /// The force is applied one frame after velocity is cleared, with the x part scaled by 1.5;
    /// isSuperJump is set a further frame later, and CheckSuperJump clears it once the ball starts
    /// falling.
    /// </summary>
    IEnumerator AddSuperJumpForce()
    {
        rigidbody.velocity = Vector2.zero;
        yield return null;
        zhendongCSPublicSubscribeSystem.Publish("SmallZhenDong");
        Vector3 force = Vector3.up * superYForce + Vector3.right * superXForce * 1.5f;
        rigidbody.AddForce(force);
        beBig();
        yield return null;
        isSuperJump = true;
    }

    IEnumerator AddJumpRotation()
    {
        stopRotate();
        yield return null;
        rotateCount++;

        // The C# remainder keeps the sign of the dividend, so a rotation of -30 gives -30 here,
        // and adding 360 gives 330.
        float nr = rigidbody.rotation % 360;

        nr = 360 + nr;

        // The target is always a multiple of 360 below the current angle: rotation -30 gives -30 -
        // 330 = -360 for the first combo jump and -720 for later ones; a rotation of 30 also gives
        // -360.
        float rot = curComboJump <= 1 ? rigidbody.rotation - nr : rigidbody.rotation - nr - 360;
        // Set by endJumping when the last landing was on a balloon; it adds one more backward turn
        // and is consumed here.
        if (extraRoll)
        {
            rot -= 360;
            extraRoll = false;
        }
        // One-second tween; the tweener is kept so stopRotate can kill it before the next jump or
        // on landing.
        rotateTweener = rigidbody.DORotate(rot, 1);
    }

    /// <summary>
    /// 如果没有旋转到自然角度,补差值旋转
    /// </summary>
    /// <returns></returns>
    IEnumerator compelAddJumpRotation()
    {
        stopRotate();
        yield return null;
        rotateCount++;

        float nr = rigidbody.rotation % 360;
        nr = 360 + nr;
        rotateTweener = rigidbody.DORotate((
            curComboJump <= 1 ?
            rigidbody.rotation - nr :
            rigidbody.rotation - nr - 360)
            , 1);
    }
    private Tweener rotateTweener;

    IEnumerator Whirl()
    {
        stopRotate();
        yield return null;
    }

    /// <summary>
    /// Kills the current rotation tween so a new one does not fight it.
    /// </summary>
    void stopRotate()
    {
        if (rotateTweener != null)
        {
            rotateTweener.Pause();
            rotateTweener.Kill();
        }

    }

    void beginJump(Collider2D collider)
    {
        if (collider)
        {

            if (collider.gameObject.layer == 9)
            {
                jumping = true;
            }
        }
    }



    void endJumping(Collider2D collider)
    {
        if (collider)
        {
            // A Unity object converts to bool, so this is true only when the collider carries a
            // balloon component; every landing overwrites it.
            extraRoll = collider.gameObject.GetComponent<balloon>();
            // Only layer 9 colliders reset the combo; other contacts leave curComboJump as it is.
            if (collider.gameObject.layer == 9)
            {
                ResetComboJump();
            }
        }
        stopRotate();
    }

    public void ResetComboJump()
    {
        curComboJump = 0;
        jumping = false;
    }


    /// <summary>
    /// Landing path: reset the combo on layer 9, notify listeners, shrink and play the land sound,
    /// then restart CheckStuck after stopping any earlier run.
    /// </summary>
    public void CollisionEnter(Collision2D selfCollision2D, Collider2D collider)
    {
        if (collider != null)
            endJumping(collider);
        if(collisionEnter2DEvent!=null)
        {
            collisionEnter2DEvent(selfCollision2D,collider);
        }
        CollisionEnterPlayAnim();
        if (CheckStuckCoroutine != null)
        {
            StopCoroutine(CheckStuckCoroutine);
            CheckStuckCoroutine = null;
        }
        CheckStuckCoroutine = StartCoroutine(CheckStuck());
    }

    public void CollisionExit(Collision2D selfCollision2D, Collider2D collider)
    {
        if (collider != null)
            beginJump(collider);
        if (collisionExit2DEvent != null)
        {
            collisionExit2DEvent(selfCollision2D,collider);
        }
        CollisionExitPlayAnim();
    }

    void CollisionEnterPlayAnim()
    {
        beSmall();
        PlayLand();
        if (!isDie)
            sr.sprite = enterSprite;
    }
    void CollisionExitPlayAnim()
    {
        if (!isDie)
            sr.sprite = exitSprite;
    }

    public void stopRigidbody()
    {
    }

    public void UnloadingForce()
    {
        stopRotate();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // GetContacts fills at most five entries; unused slots keep their default point of zero,
        // which the check below skips.
        ContactPoint2D[] cs = new ContactPoint2D[5];
        collision.GetContacts(cs);
        
        for (int i = 0; i < cs.Length; i++)
        {
            if (cs[i].point != Vector2.zero)
            {
                // A contact above the ball's centre stops the rotation tween.
                if (cs[i].point.y > transform.position.y)
                {
                    UnloadingForce();
                }
            }
        }
        // Copies the other object's tag onto the ball's own GameObject.
        tag = collision.gameObject.tag;
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        onTheFloor = true;
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        onTheFloor = false;
        // The engine sends only this overload, so the velocity clamp below runs from here.
        OnCollisionExit2D();
    }

    /// <summary>
    /// Falling at (2, -3) becomes (0.35, -3); rising at (2, 12) becomes (2, 9), since while rising
    /// only leftward x is capped at -0.35 and y at 9.
    /// </summary>
    private void OnCollisionExit2D()
    {
        if (rigidbody.velocity.y < 0)
        {
            if(rigidbody.velocity.x<=-0.35)
            {
                rigidbody.velocity=new Vector3(-0.35f,rigidbody.velocity.y);
            }else if(rigidbody.velocity.x > 0.35)
            {
                rigidbody.velocity = new Vector3(0.35f, rigidbody.velocity.y);
            }
        }
        else
        {
            if (rigidbody.velocity.x <= -0.35)
            {
                rigidbody.velocity = new Vector3(-0.35f, rigidbody.velocity.y);
            }
            if (rigidbody.velocity.y > 9)
            {
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, 9);
            }
        }
    }


    //重置位置
    public void InitPos(Vector3 pos)
    {
        // Keeps the current z; a position of (2, 1, 5) puts the ball at (2, 1.8, z).
        transform.position = new Vector3(pos.x, pos.y + offsetY, transform.position.z);

    }


    public void win()
    {
        // The confetti effect is parented to the ball, so it follows it.
        Instantiate(Resources.Load("Epic Toon FX/PE_ConfettiBlastRainbow (UnityEngine.GameObject)"), transform.position,
        Quaternion.identity, transform);
    }

    //开启刚体
    public void StartSport()
    {
        rigidbody.simulated = true;
    }

    //关闭刚体
    public void StopSports()
    {
        rigidbody.simulated = false;
    }
    private void LateUpdate()
    {
        CheckSuperJump();
    }

    /// <summary>
    /// Runs after all Update calls each frame; when a super jump starts to fall, the flag is
    /// cleared once and Map.setCollision is called.
    /// </summary>
    private void CheckSuperJump()
    {
        if (isSuperJump)
        {
            if(rigidbody.velocity.y<0)
            {
                isSuperJump = false;
                SingletonMono<Map>.Instance.setCollision();
            }
        }
    }

    bool isDie = false;

    /// <summary>
    /// isDie stops the collision sprite swaps, so the ball keeps enterSprite with its eye child
    /// shown.
    /// </summary>
    public void Die()
    {
        isDie = true;
        DisplayUtil.GetChild(gameObject, "eye", true).SetActive(true);
        sr.sprite = enterSprite;
    }

    /// <summary>
    /// Applies a rightward force of 500 and blocks tap jumps; a new slide restarts the one-second
    /// timer rather than adding a second one.
    /// </summary>
    public void Slide(float movex,float moveTime)
    {
        if (checkSlideCoroutine != null)
            StopCoroutine(checkSlideCoroutine); 
        isSlide = true;
        rigidbody.AddForce(new Vector2(500, 0));
        checkSlideCoroutine=StartCoroutine(checkSlide());
    }

    bool isSlide = false;
    Coroutine checkSlideCoroutine;

    /// <summary>
    /// Clears the slide flag after one second of scaled time.
    /// </summary>
    public IEnumerator checkSlide()
    {
        yield return new WaitForSeconds(1);
        isSlide = false;
        checkSlideCoroutine = null;
    }

    bool extraRoll = false;
}

/// <summary>
/// Ground piece that pops when the ball lands on it.
/// </summary>
public class balloon:Ground
{
    public Sprite sprite1;
    public Sprite sprite2;
    public SpriteRenderer spriteRenderer;
    protected override void onStart()
    {
        // Looks up the qiqiu child of the parent object, whose sprite IBallOut swaps.
        spriteRenderer= DisplayUtil.GetChild(transform.parent.gameObject, "qiqiu", true)
            .GetComponent<SpriteRenderer>();
        base.onStart();
    }

    public override void DeviateImpact(Collision2D collision)
    {
        base.DeviateImpact(collision);
    }

    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
        // On a layer 10 object carrying a ball, the forced jump skips jumpCount, so the ball
        // bounces off a balloon regardless of how many jumps it has used.
        if(collision!=null && collision.gameObject && collision.gameObject.layer == 10)
        {
            ball ball = collision.gameObject.GetComponent<ball>();
            if(ball)
            {
                SoundManager.Instance.PlaySound("boom");
                ball.compelJump();
                StartCoroutine(IBallOut());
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

    /// <summary>
    /// Shows sprite1 for 0.05 s and sprite2 for 0.02 s, then destroys the whole parent object, so
    /// the balloon and its sprite child go together.
    /// </summary>
    IEnumerator IBallOut()
    {
        spriteRenderer.sprite = sprite1;
        yield return new WaitForSeconds(0.05f);
        spriteRenderer.sprite = sprite2;
        yield return new WaitForSeconds(0.02f);
        UnityEngine.Object.Destroy(transform.parent.gameObject);
    }

    public override bool canDestroy()
    {
        return true;
    }
}
