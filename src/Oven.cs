/*
 * A ground that ends the game as lost when the player stays on it too long. Each landing records
 * the collision and restarts a checkTime countdown. If the player's layer is "Player", the landing
 * also shows a fuse effect at the ball, resets combo jumps and plays a sound during Start or
 * Playing. When the countdown ends while the recorded collision still belongs to a Player-layer
 * object, the game state is set to Lose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Oven : Ground
{
    /// <summary>
    /// Collision from the latest landing. DeviateImpact clears it when that same object leaves,
    /// which is what keeps the countdown from losing the game.
    /// </summary>
    Collision2D other;
    public Transform maoyanEffect;
    public float checkTime = 3f;
    private void Awake()
    {
        // The effect is a child of the parent object, found by name, and starts hidden.
        maoyanEffect = DisplayUtil.GetChild(transform.parent.gameObject, "PE_BombFuse2 (UnityEngine.GameObject)", true).transform;
        maoyanEffect.gameObject.SetActive(false);
    }

    public override void DeviateImpact(Collision2D collision)
    {
        base.DeviateImpact(collision);
        if (other != null && other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            maoyanEffect.transform.position = SingletonMono<ball>.Instance.transform.position;
            maoyanEffect.gameObject.SetActive(false);
        }

        if (other != null && collision.gameObject == other.gameObject)
        {
            other = null;
        }
    }

    public override void LandImpact(Collision2D collision)
    {
        base.LandImpact(collision);
        other = collision;
        CheckLandImpact();
        if (other != null && other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            maoyanEffect.transform.position = SingletonMono<ball>.Instance.transform.position;
            maoyanEffect.gameObject.SetActive(true);
            SingletonMono<ball>.Instance.ResetComboJump();
            Debug.LogError("gameResult.Instance.GameState :" + SingletonMono<gameResult>.Instance.GameState);
            if (SingletonMono<gameResult>.Instance.GameState == EGameState.Start || SingletonMono<gameResult>.Instance.GameState == EGameState.Playing)
            {
                SoundManager.Instance.PlaySound("teibanshao");
            }
        }
    }

    private void CheckLandImpact()
    {
        // Stopping first makes each landing restart the full countdown instead of running several
        // at once.
        StopAllCoroutines();
        StartCoroutine(CheckCollision2D());
    }

    private IEnumerator CheckCollision2D()
    {
        yield return new WaitForSeconds(checkTime);
        if (other != null && other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            SingletonMono<gameResult>.Instance.setGameState(EGameState.Lose);
        }
    }
}
