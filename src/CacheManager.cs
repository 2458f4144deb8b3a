/*
 * Creates an empty LockChapterData holder when the singleton wakes, before the base singleton
 * setup runs.
 */
using UnityEngine;

public class CacheManager : SingletonMono<CacheManager>
{
    private LockChapterData lockChapterData;
    protected override void Awake()
    {
        lockChapterData = new LockChapterData();
        base.Awake();
    }
}

public class LockLevelData
{
}

public class LockChapterData
{
}
