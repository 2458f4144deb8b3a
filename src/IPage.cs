/// <summary>
/// Page turning of a paged scroll view (ScrollViewPage).
/// </summary>
public interface IPage
{
    /// <summary>
    /// 跳到指定页
    /// </summary>
    void toTargetPage(int index);

    /// <summary>
    /// 上一页，返回当前页下标
    /// </summary>
    int LeftPage();

    /// <summary>
    /// 下一页，返回当前页下标
    /// </summary>
    int RightPage();

    /// <summary>
    /// 当前页下标
    /// </summary>
    int NoPage();
}
