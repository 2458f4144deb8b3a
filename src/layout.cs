/*
 * Ties a sprite's draw order to a layer index and saves or restores that index, with the object's
 * name, as JSON.
 */
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;

/// <summary>
/// Awake and Start also run in the editor, so the order updates outside play mode.
/// </summary>
[ExecuteInEditMode]
public class layout : MonoBehaviour
{
    SpriteRenderer spriteRenderer;


    public int layoutIndex = int.MinValue;
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer.sortingOrder = layoutIndex;
    }

    public string serialize()
    {
        return JsonUtility.ToJson(new layoutConfig(transform.name, layoutIndex));
    }
    public void DeSerialization(layoutConfig layoutConfig)
    {
        layoutIndex = layoutConfig.layoutIndex;
        // Relies on Awake having cached the renderer, and applies the order at once rather than
        // waiting for Start.
        spriteRenderer.sortingOrder = layoutConfig.layoutIndex;
    }
}
