using System.Collections.Generic;

/// <summary>
/// Keeps objects for reuse, by key. At most maxPerKey objects under one key; when maxCount are kept
/// in all, the oldest one is handed to the releaser to make room.
/// </summary>
public class ObjectCachePool
{
    /// <summary>What to do with an object the pool lets go of.</summary>
    public class CacheReleaser
    {
        public delegate void ReleaseCacheHandle(object obj);

        private ReleaseCacheHandle handles;

        public void RegisterRelease(ReleaseCacheHandle handle)
        {
            handles += handle;
        }

        public void Release(object obj)
        {
            if (handles != null)
            {
                handles(obj);
            }
        }
    }

    private CacheReleaser releaser;
    private int maxPerKey;
    private int maxCount;
    private Dictionary<string, Queue<object>> caches = new Dictionary<string, Queue<object>>();
    // The key of every kept object in the order they came in; a key's first entry is its oldest object.
    private LinkedList<string> order = new LinkedList<string>();

    public ObjectCachePool(CacheReleaser releaser, int maxPerKey, int maxCount)
    {
        this.releaser = releaser;
        this.maxPerKey = maxPerKey;
        this.maxCount = maxCount;
    }

    /// <summary>Keeps obj under key; false when the key already holds maxPerKey objects.</summary>
    public bool AddCache(string key, object obj)
    {
        Queue<object> queue;
        if (!caches.TryGetValue(key, out queue))
        {
            queue = new Queue<object>();
            caches.Add(key, queue);
        }
        if (queue.Contains(obj))
        {
            return true;
        }
        if (queue.Count >= maxPerKey)
        {
            return false;
        }
        if (order.Count >= maxCount)
        {
            ReleaseOldest();
        }
        queue.Enqueue(obj);
        order.AddLast(key);
        return true;
    }

    /// <summary>Takes the oldest object kept under key out of the pool; null when there is none.</summary>
    public object TryHitCache(string key)
    {
        Queue<object> queue;
        if (!caches.TryGetValue(key, out queue) || queue.Count == 0)
        {
            return null;
        }
        order.Remove(key);
        return queue.Dequeue();
    }

    private void ReleaseOldest()
    {
        string key = order.First.Value;
        order.RemoveFirst();
        releaser.Release(caches[key].Dequeue());
    }
}
