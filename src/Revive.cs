using UnityEngine;

/// <summary>
/// A revive point: registers its position with the level's Map; isEnable lets the Ground beside
/// it save it as the checkpoint.
/// </summary>
public class Revive : MonoBehaviour
{
    public bool isEnable;

    // Map's StartInit waits a frame before it sorts and reads the points, so Start is in time.
    private void Start()
    {
        if (Map.Instance)
        {
            Map.Instance.addRevives(transform.position);
        }
    }

    public void DeSerialization(ReviveConfig reviveConfig)
    {
        isEnable = reviveConfig.isEnable;
    }
}
