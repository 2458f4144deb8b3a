/*
 * Settings for one revive point at a child path; MapGeneration uses the path to find or create the
 * point, and Revive.DeSerialization loads the rest.
 */
using UnityEngine;


public class ReviveConfig
{
    public string path;

    public int num;
    public int index;
    public bool isEnable;
    public ReviveConfig(string path, int num, int index, bool isEnable)
    {
        this.path = path;
        this.num = num;
        this.index = index;
        this.isEnable = isEnable;
    }
}
