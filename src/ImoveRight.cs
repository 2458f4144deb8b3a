/*
 * Moves the object back and forth along local x with an endless yoyo tween. It also exports its
 * settings as JSON along with its path below a given root. DeSerialization must run before Start
 * for loaded values to affect the tween.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ImoveRight : MonoBehaviour
{
    private Transform root;

    public string path;

    public float moveXVla;

    public float moveTime;

    private void Start()
    {
        // Loops of -1 repeat endlessly, and yoyo returns to the starting x after each leg.
        transform.DOLocalMoveX(transform.localPosition.x + moveXVla, moveTime, false).SetLoops(-1, LoopType.Yoyo);
    }

    public void DeSerialization(ImoveRightConfig imoveRightConfig)
    {
        moveTime = imoveRightConfig.moveTime;
        moveXVla = imoveRightConfig.moveXVla;
    }

    public string serialize(Transform root)
    {
        this.root = root;
        initPath();
        ImoveRightConfig imoveRightConfig = new ImoveRightConfig(path, moveXVla, moveTime);
        return JsonUtility.ToJson(imoveRightConfig);
    }

    private void initPath()
    {
        path = string.Empty;
        List<string> list = new List<string>();
        Transform current = transform;
        // root must be this transform or one of its ancestors. With root R, parent A and self B,
        // the list is [B, A] and the path is "A/B"; if self is the root, the path is empty.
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
