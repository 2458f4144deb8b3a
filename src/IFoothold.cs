/// <summary>
/// Marks something the ball can stand on; Ground implements it.
/// </summary>
public interface IFoothold
{
}
