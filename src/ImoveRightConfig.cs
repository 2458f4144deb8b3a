/*
 * Plain data for a horizontal mover's path, distance and duration; its public field names become
 * the JSON keys.
 */
using UnityEngine;

public class ImoveRightConfig
{
    public string path;

    public float moveXVla;

    public float moveTime;

    public ImoveRightConfig(string path, float moveXVla, float moveTime)
    {
        this.path = path;
        this.moveXVla = moveXVla;
        this.moveTime = moveTime;
    }

    public string serializeConfig()
    {
        return JsonUtility.ToJson(this);
    }
}
