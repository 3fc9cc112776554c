/*
 * Destroys its own object on the first frame it has no children.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
    private void Update()
    {
        if (transform.childCount == 0)
            GameObject.Destroy(gameObject);
    }
}
