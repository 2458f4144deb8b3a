using UnityEngine;

/// <summary>
/// Finding objects below a GameObject by name or by path.
/// </summary>
public static class DisplayUtil
{
    /// <summary>
    /// First descendant named name, depth first; inactive ones (and what is below them) only when
    /// includeInactive. Null when there is none.
    /// </summary>
    public static GameObject GetChild(GameObject go, string name, bool includeInactive = false)
    {
        Transform parent = go.transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            if (!includeInactive && !child.activeSelf)
            {
                continue;
            }
            if (child.name == name)
            {
                return child;
            }
            GameObject found = GetChild(child, name, includeInactive);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Component T of the descendant named name: an active one first, else an inactive one (panels
    /// start hidden). Null when either is missing.
    /// </summary>
    public static T GetChildComponent<T>(GameObject go, string name) where T : Component
    {
        GameObject child = GetChild(go, name) ?? GetChild(go, name, true);
        return child != null ? child.GetComponent<T>() : null;
    }

    /// <summary>
    /// Object at a slash path below go ("a/b", a trailing slash ignored, inactive ones too); "" is go
    /// itself. Null when missing.
    /// </summary>
    public static GameObject FindChild(GameObject go, string path)
    {
        path = path.TrimEnd('/');
        if (path.Length == 0)
        {
            return go;
        }
        Transform child = go.transform.Find(path);
        return child != null ? child.gameObject : null;
    }
}
