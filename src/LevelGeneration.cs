/// <summary>
/// Exposes a refresh entry point that takes a chapter config; its body does nothing.
/// </summary>
public class LevelGeneration : SingletonMono<LevelGeneration>
{
    public void Refresh(ChapterItemConfig chapterItemConfig)
    {
    }
}
