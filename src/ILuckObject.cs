/// <summary>
/// Something a lucky draw can land on. The draw casts its entries to SkipData, so it needs no members.
/// </summary>
public interface ILuckObject
{
}
