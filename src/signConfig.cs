using UnityEngine;

/// <summary>
/// JSON record of one placed level object: template name, transform, and the settings of its
/// movers, revive points and layouts.
/// </summary>
public class signConfig
{
    public string id;

    public Vector3 posi;

    public Vector3 rota;

    public Vector3 scal;

    public bool Revive_IsEnable;

    public ImoveRightConfig[] imoveRights;

    public ImoveUpConfig[] imoveUps;

    public TriggerMoveUpConfig[] triggerMoveUps;

    public TriggerMoveRightConfig[] triggerMoveRights;

    public ReviveConfig[] revives;

    public layoutConfig[] layouts;
}
