/*
 * Destroying this object also destroys its root, so the whole hierarchy goes.
 */
using UnityEngine;

public class OnDestroyChest : MonoBehaviour
{
    void OnDestroy()
    {
        Destroy(transform.root.gameObject);
    }
}
