using UnityEngine;

/// <summary>
/// One entry of the asset registry: what to load (path, type) and, in the subclasses, what was loaded.
/// </summary>
public class ResourceInfo
{
    public string id;
    public string path;
    /// <summary>1 JSON, 2 asset bundle, 3 bytes (see FileType).</summary>
    public int type;
    public bool isLoading;
    public bool iswww;

    /// <summary>How often a finished load was handed out again.</summary>
    public int referenceCount;

    /// <summary>True once the content is there.</summary>
    public virtual bool isLoaded
    {
        get { return false; }
    }

    public void addReference()
    {
        referenceCount++;
    }

    /// <summary>
    /// A lazy resource is not loaded on request, only waited for. The registry marks none as lazy.
    /// </summary>
    public virtual bool isLasyLoader()
    {
        return false;
    }

    public override string ToString()
    {
        return id + " (" + path + ", type " + type + ")";
    }
}

/// <summary>A JSON file; jsonText is its text.</summary>
public class JSONInfo : ResourceInfo
{
    public string jsonText;

    public override bool isLoaded
    {
        get { return jsonText != null; }
    }
}

/// <summary>An asset bundle.</summary>
public class AssetBundleInfo : ResourceInfo
{
    public AssetBundle assetBundle;

    public override bool isLoaded
    {
        get { return assetBundle != null; }
    }
}

/// <summary>A file kept as raw bytes.</summary>
public class BytesInfo : ResourceInfo
{
    public byte[] bytes;

    public override bool isLoaded
    {
        get { return bytes != null; }
    }
}
