/// <summary>
/// States a skin item shows. Each name is also the name of the item's child that shows it.
/// </summary>
public enum EFishSkipState
{
    /// <summary>未解锁</summary>
    @not,
    /// <summary>选中</summary>
    select,
    /// <summary>普通</summary>
    nornal,
    /// <summary>抽奖高亮</summary>
    lucky
}
