/*
 * Plain data pairing a name with a layout index.
 */
using UnityEngine;

public class layoutConfig
{
    public string name;

    public int layoutIndex;

    public layoutConfig(string name, int layoutIndex)
    {
        this.name = name;
        this.layoutIndex = layoutIndex;
    }
}
