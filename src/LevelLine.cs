/*
 * Saves the layout of a line Image as JSON, through a LevelLineConfig holding the sprite name,
 * world position, euler rotation, local scale and sizeDelta.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLine : MonoBehaviour
{
    Image lineImg;
    /// <summary>
    /// Fetches the Image on first use and caches it; Unity's null check on the cached value makes
    /// it fetch again if the component was destroyed.
    /// </summary>
    public Image LineImg { get => lineImg?lineImg:lineImg= GetComponent<Image>(); }
    public string Serialize()
    {
        // The Image needs a sprite assigned, since its name is read here.
        string imgName = LineImg.sprite.name;
        Vector3 pos = LineImg.rectTransform.position;
        Vector3 rot = LineImg.rectTransform.eulerAngles;
        Vector3 scl = LineImg.rectTransform.localScale;
        Vector2 sizeDelta = LineImg.rectTransform.sizeDelta;
        LevelLineConfig config = new LevelLineConfig(imgName, pos, rot, scl, sizeDelta);
        return JsonUtility.ToJson(config);
    }

}

public class LevelLineConfig
{
    public string imgName;
    public Vector3 pos;
    public Vector3 rot;
    public Vector3 scl;
    public Vector2 sizeDelta;

    public LevelLineConfig(string imgName, Vector3 pos, Vector3 rot, Vector3 scl, Vector2 sizeDelta)
    {
        this.imgName = imgName;
        this.pos = pos;
        this.rot = rot;
        this.scl = scl;
        this.sizeDelta = sizeDelta;
    }

    public string Serialize()
    {
        return JsonUtility.ToJson(this);
    }

}
