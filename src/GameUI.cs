/*
 * Drives the level progress bar. Init must run first: it reads the map's start and end points,
 * shows the level number and subscribes to the win message. After that, each frame turns the
 * ball's x position into a fill fraction and a 0–100 slider value. On a win the bar is filled, the
 * subscription is dropped and updates stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : SingletonMono<GameUI>
{
    public ball _ball
    {
        get { return ball.Instance; }
    }

    private object GameState_WinFun;

    private Image progressBar_image;

    private Text progressBar_text;

    public Vector3 startPos;

    public Vector3 endPos;

    private bool init;

    private int levelCount;

    private CSPublicSubscribeSystem gameResultCSPublicSubscribeSystem;

    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
    }

    public void Init()
    {
        gameResultCSPublicSubscribeSystem = gameResult.Instance.getPublicSubscribeSystem;
        GameState_WinFun = gameResultCSPublicSubscribeSystem.Subscribe("GameState_Win", GameState_Win);
        startPos = Map.Instance.startPos;
        endPos = Map.Instance.endPos;

        progressBar_image = DisplayUtil.GetChild(gameObject, "progressBar_image").GetComponent<Image>();
        progressBar_text = DisplayUtil.GetChild(gameObject, "progressBar_text").GetComponent<Text>();

        // Shows currentIndex plus one, so index 0 displays 1.
        progressBar_text.text = (LoadLevel.Instance.currentIndex + 1).ToString();
        progressBar_image.fillAmount = 0;

        init = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void GameState_Win()
    {
        progressBar_image.fillAmount = 1;
        gameResultCSPublicSubscribeSystem.RemoveLitener(GameState_WinFun);
        // Clearing init stops Update from overwriting the full bar.
        init = false;
    }

    private void Update()
    {
        if (init)
        {
            // Skips coinciding points, which would make the x span below zero.
            if (!startPos.Equals(endPos))
            {
                if (_ball)
                {
                    float length = endPos.x - startPos.x;
                    float length2 = endPos.x - _ball.transform.position.x;
                    // This is the fraction of the x span already covered. With start 0, end 40 and
                    // the ball at 10, it gives (40 - 30) / 40 = 0.25, and setSlider receives 25.
                    float result = (length - length2) / length;
                    progressBar_image.fillAmount = result;

                    if (gameResult.Instance)
                    {
                        gameResult.Instance.setSlider(Mathf.Floor(result * 100));
                    }
                }
            }
        }
    }
}
