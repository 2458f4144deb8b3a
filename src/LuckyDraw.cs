/// <summary>
/// A lucky draw (FishSkipLuckyDraw). Callers reach it through the concrete class, so it needs no members.
/// </summary>
public interface LuckyDraw
{
}
