using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks a placed level object and writes it out as the signConfig MapGeneration rebuilds it from.
/// </summary>
public class sign : MonoBehaviour
{
    public string serializeSignConfig()
    {
        signConfig config = new signConfig();
        // The name is the template id MapGeneration instantiates.
        config.id = name;
        config.posi = transform.position;
        config.rota = transform.eulerAngles;
        config.scal = transform.localScale;
        Revive revive = GetComponent<Revive>();
        config.Revive_IsEnable = revive && revive.isEnable;

        config.imoveRights = read<ImoveRight, ImoveRightConfig>(script => script.serialize(transform));
        config.imoveUps = read<ImoveUp, ImoveUpConfig>(script => script.serialize(transform));
        config.triggerMoveUps = read<TriggerMoveUp, TriggerMoveUpConfig>(script => script.serialize(transform));
        config.triggerMoveRights = read<TriggerMoveRight, TriggerMoveRightConfig>(script => script.serialize(transform));
        // MapGeneration looks layouts up by name below the object only.
        config.layouts = read<layout, layoutConfig>(script => script.serialize(), false);

        // Revive points below the object; its own Revive is kept in Revive_IsEnable.
        List<Revive> points = new List<Revive>(GetComponentsInChildren<Revive>(true));
        points.RemoveAll(point => point.transform == transform);
        config.revives = new ReviveConfig[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            config.revives[i] = new ReviveConfig(pathOf(points[i].transform), points.Count, i, points[i].isEnable);
        }

        return JsonUtility.ToJson(config);
    }

    /// <summary>
    /// Reads each script's own JSON back into its config. Exact types only, so a TriggerMoveUp is
    /// not also written as an ImoveUp; withSelf false skips the one on this object.
    /// </summary>
    private T[] read<S, T>(Func<S, string> serialize, bool withSelf = true) where S : Component
    {
        List<T> configs = new List<T>();
        foreach (S script in GetComponentsInChildren<S>(true))
        {
            if (script.GetType() == typeof(S) && (withSelf || script.transform != transform))
            {
                configs.Add(JsonUtility.FromJson<T>(serialize(script)));
            }
        }
        return configs.ToArray();
    }

    /// <summary>
    /// Slash path from this object down to child, for example "a/resetPos".
    /// </summary>
    private string pathOf(Transform child)
    {
        return child.parent == transform ? child.name : pathOf(child.parent) + "/" + child.name;
    }
}
