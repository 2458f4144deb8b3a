/*
 * Vertical twin of the horizontal mover: an endless yoyo tween along local y, plus JSON export of
 * its settings with the object's path below a root. DeSerialization only affects the tween if it
 * is called before Start.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ImoveUp : MonoBehaviour
{
    private Rigidbody2D rigidbody2;

    public float moveYVla;

    public float moveTime;

    private Transform root;

    public string path;

    private void Start()
    {
        // The target is the current local y plus moveYVla. For example, y 2 with moveYVla 3 moves
        // between 2 and 5, taking moveTime seconds per leg.
        transform.DOLocalMoveY(transform.localPosition.y + moveYVla, moveTime, false).SetLoops(-1, LoopType.Yoyo);
    }

    public void DeSerialization(ImoveUpConfig ImoveUpConfig)
    {
        moveTime = ImoveUpConfig.moveTime;
        moveYVla = ImoveUpConfig.moveYVla;
    }

    public string serialize(Transform root)
    {
        this.root = root;
        initPath();

        ImoveUpConfig ImoveUpConfig = new ImoveUpConfig(path, moveYVla, moveTime);

        return JsonUtility.ToJson(ImoveUpConfig);
    }

    private void initPath()
    {
        path = string.Empty;
        List<string> list = new List<string>();
        Transform current = transform;
        // Collects names upward until reaching root, then joins them top-down with slashes; root
        // itself is left out.
        while (root != current)
        {
            list.Add(current.name);
            current = current.parent;
        }

        while (list.Count > 0)
        {
            path = path + "/" + list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }

        if (path.Length > 0)
        {
            path = path.Remove(0, 1);
        }
    }
}
