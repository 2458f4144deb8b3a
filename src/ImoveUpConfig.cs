/*
 * Plain data for a vertical mover's path, distance and duration; its public field names become the
 * JSON keys.
 */
using UnityEngine;

public class ImoveUpConfig
{
    public string path;

    public float moveYVla;

    public float moveTime;

    public ImoveUpConfig(string path, float moveYVla, float moveTime)
    {
        this.path = path;
        this.moveYVla = moveYVla;
        this.moveTime = moveTime;
    }

    public string serializeConfig()
    {
        return JsonUtility.ToJson(this);
    }
}
