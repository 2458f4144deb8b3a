/// <summary>
/// JSON record of one one-shot horizontal mover; the same fields as ImoveRightConfig.
/// </summary>
public class TriggerMoveRightConfig : ImoveRightConfig
{
    public TriggerMoveRightConfig(string path, float moveXVla, float moveTime) : base(path, moveXVla, moveTime)
    {
    }
}
