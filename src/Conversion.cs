/*
 * Swaps the outline of the object's PolygonCollider2D between two preset point sets, one for
 * entering a floor and one for leaving it.
 */
using UnityEngine;

public class Conversion : MonoBehaviour
{
    public PolygonCollider2D polygonCollider;

    public Vector2[] enterFloor;

    public Vector2[] exitFloor;

    public void Awake()
    {
        polygonCollider = GetComponent<PolygonCollider2D>();
    }

    public void EnterFloor()
    {
        polygonCollider.points = enterFloor;
    }

    public void ExitFloor()
    {
        polygonCollider.points = exitFloor;
    }

    private void Update()
    {
    }
}
