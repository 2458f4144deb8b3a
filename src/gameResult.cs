/*
 * Holds the game state and reacts to the ball's contacts. Start wires the level, revive and
 * vibration channels, subscribes to the target's collision events and enters the Start state. A
 * layer-8 contact moves to Lose and a layer-11 contact moves to Win. Each state change runs a
 * matching handler, several of which report the state name and progress to Lua. Progress arrives
 * from outside as a 0–100 value through setSlider.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameResult : SingletonMono<gameResult>
{
    public string jumpSound;

    public string landSound;

    private EGameState eGameState;

    private CSPublicSubscribeSystem reviveManagerCSPublicSubscribeSystem;

    private CSPublicSubscribeSystem zhendongCSPublicSubscribeSystem;

    private CSPublicSubscribeSystem LoadLevelCSPublicSubscribeSystem;

    private float progress;

    public Slider slider;

    public Text text;

    public float starX = 0.439f;

    public float endX = 41f;

    public ball target;

    private float length;

    private float curLength;

    public EGameState GameState
    {
        get { return eGameState; }
    }

    /// <summary>
    /// Exposes the inherited publish channel; GameUI subscribes to GameState_Win on it.
    /// </summary>
    public CSPublicSubscribeSystem getPublicSubscribeSystem
    {
        get { return cSPublicSubscribeSystem; }
    }

    public float Progress
    {
        get { return progress; }
        set
        {
            // Equal values return early, so repeated frames with the same value change nothing.
            if (value == progress)
            {
                return;
            }

            progress = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        LoadLevelCSPublicSubscribeSystem =
            Singleton<AdapterPublicSubscribeSystem>.Instance.Get("LoadLevel", "CS") as CSPublicSubscribeSystem;
        reviveManagerCSPublicSubscribeSystem =
            Singleton<AdapterPublicSubscribeSystem>.Instance.Get("ReviveManager", "CS") as CSPublicSubscribeSystem;
        // length is the x span, 41 - 0.439 = 40.561 with the default values.
        length = endX - starX;
        target.collisionEnter2DEvent += OnTargetCollisionEnter2D;
        target.collisionExit2DEvent += OnTargetCollisionExit2D;
        // This runs after the event subscriptions, so collisions from this point on drive the
        // state.
        setGameState(EGameState.Start);
        zhendongCSPublicSubscribeSystem =
            Singleton<AdapterPublicSubscribeSystem>.Instance.Get("ZhenDong", "CS") as CSPublicSubscribeSystem;
    }

    protected override void OnDestroy()
    {
        // Drops the CS and Lua channels registered under gameResult from the shared adapter.
        Singleton<AdapterPublicSubscribeSystem>.Instance.Remove("gameResult", "CS");
        Singleton<AdapterPublicSubscribeSystem>.Instance.Remove("gameResult", "Lua");
    }

    private void Update()
    {
    }

    public void setSlider(float progress)
    {
        // Clamps to 0–100, so 120 becomes 100 and -5 becomes 0.
        Progress = Mathf.Clamp(progress, 0, 100);
    }

    public void OnTargetCollisionEnter2D(Collision2D collision, Collider2D foothold)
    {
        if (foothold != null && foothold.gameObject)
        {
            // Layer 9 is matched but changes nothing, and other layers are ignored.
            switch (foothold.gameObject.layer)
            {
                case 8:
                    setGameState(EGameState.Lose);
                    break;
                case 9:
                    break;
                case 11:
                    setGameState(EGameState.Win);
                    break;
            }
        }
    }

    private void OnTargetCollisionExit2D(Collision2D collision, Collider2D foothold)
    {
    }

    public void setGameState(EGameState eGameState)
    {
        // Re-entering the current state does nothing.
        if (this.eGameState != eGameState)
        {
            switch (eGameState)
            {
                case EGameState.None:
                    GameState_None();
                    break;
                case EGameState.Start:
                    GameState_Start();
                    break;
                case EGameState.Playing:
                    GameState_Playing();
                    break;
                case EGameState.Win:
                    GameState_Win();
                    break;
                case EGameState.Lose:
                    GameState_Lose();
                    break;
                case EGameState.End:
                    GameState_End();
                    break;
            }

            // The field is updated after the handler runs, so handlers read the previous state;
            // Win and Lose act only when that state was Start.
            this.eGameState = eGameState;
        }
    }

    public void sendStateToLua(EGameState eGameState)
    {
        // Sends the enum value's name as text together with the current progress.
        LuaManager.Instance.CallFunction("GameMain.sendStateToLua", eGameState.ToString(), Progress);
    }

    //无
    private void GameState_None()
    {
        sendStateToLua(EGameState.None);
    }

    //开始
    private void GameState_Start()
    {
        sendStateToLua(EGameState.Start);
    }

    //正在玩
    private void GameState_Playing()
    {
        sendStateToLua(EGameState.Playing);
    }

    //赢了
    private void GameState_Win()
    {
        if (eGameState == EGameState.Start)
        {
            WebPrint.Instance.getPublicSubscribeSystem.Publish("PrintScreen", EGameState.Win, 3);
            zhendongCSPublicSubscribeSystem.Publish("ContinuousZhenDong");
            LoadLevelCSPublicSubscribeSystem.Publish("SaveLevelCache");
            cSPublicSubscribeSystem.Publish("GameState_Win");
            // A win adds 150 gold, disables the ball script and stops its rigidbody before
            // informing Lua.
            goldManager.Instance.addGold(150);
            target.enabled = false;
            target.stopRigidbody();
            sendStateToLua(EGameState.Win);
        }
    }

    //输了 失败状态
    private void GameState_Lose()
    {
        if (eGameState == EGameState.Start)
        {
            // Random.Range with ints excludes the upper bound, so randVla is 1 or 2, which gives
            // the clip names die or die2.
            int randVla = Random.Range(1, 3);

            string resultStr = "die";
            if (randVla > 1)
            {
                resultStr += randVla;
            }

            SoundManager.Instance.PlayMusic(resultStr);
            WebPrint.Instance.getPublicSubscribeSystem.Publish("PrintScreen", EGameState.Lose, randVla);
            reviveManagerCSPublicSubscribeSystem.Publish("OnEnableRePlay");
            target.enabled = false;
            target.stopRigidbody();
            ball.Instance.Die();
        }
    }

    //结束状态
    private void GameState_End()
    {
        sendStateToLua(EGameState.End);
    }

    public void reStart()
    {
    }

    public void nextStart()
    {
        // Hands the level advance to LoadLevel.
        LoadLevel.Instance.nextStart();
    }
}
