/// <summary>
/// JSON record of one one-shot vertical mover; the same fields as ImoveUpConfig.
/// </summary>
public class TriggerMoveUpConfig : ImoveUpConfig
{
    public TriggerMoveUpConfig(string path, float moveYVla, float moveTime) : base(path, moveYVla, moveTime)
    {
    }
}
