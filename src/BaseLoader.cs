/// <summary>
/// The loader component ResourceManager pools; StreamLoader does the loading.
/// </summary>
public class BaseLoader : StreamLoader
{
}
