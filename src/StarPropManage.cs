using UnityEngine;

/// <summary>
/// Added to every level root by Map; nothing calls it.
/// </summary>
public class StarPropManage : MonoBehaviour
{
}
