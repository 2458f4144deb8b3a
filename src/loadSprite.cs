/*
 * Copies the assigned sprite to the SpriteRenderer whenever enabled, in the editor too.
 */
using UnityEngine;






[ExecuteInEditMode]
public class loadSprite : MonoBehaviour
{
    public Sprite sprite;

    private void OnEnable()
    {
        this.GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
