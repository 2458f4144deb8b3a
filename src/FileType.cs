using System;
using System.Collections.Generic;

/// <summary>
/// Makes the ResourceInfo for one registry entry ({"id", "path", "type"}).
/// </summary>
public static class FileType
{
    public static ResourceInfo getInfoByType(int type, Dictionary<string, object> item)
    {
        ResourceInfo info;
        switch (type)
        {
            case 1: // JSON
                info = new JSONInfo();
                break;
            case 2: // asset bundle
                info = new AssetBundleInfo();
                break;
            case 3: // raw bytes
                info = new BytesInfo();
                break;
            default:
                throw new ArgumentException("unknown resource type " + type + " of " + JSONUtil.readString(item, "id"));
        }
        info.id = JSONUtil.readString(item, "id");
        info.path = JSONUtil.readString(item, "path");
        info.type = type;
        return info;
    }
}
