using UnityEngine;

/// <summary>
/// Keeps the last checkpoint a Ground reported, for LoadLevel's Continue.
/// </summary>
public class ReviveManager : SingletonMono<ReviveManager>
{
    private Vector3 revivePostion = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();
        // Ground finds this system through the adapter and publishes its revive position.
        cSPublicSubscribeSystem.Subscribe<Vector3>("addRevive", addRevive);
    }

    private void addRevive(Vector3 position)
    {
        revivePostion = position;
    }

    /// <summary>
    /// Vector3.zero when no checkpoint was reached.
    /// </summary>
    public Vector3 getRevivePostion()
    {
        return revivePostion;
    }
}
